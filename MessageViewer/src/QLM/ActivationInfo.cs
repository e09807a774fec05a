/*
 * Defines the data exchanged for license activation. ActivationInfo holds a list of
 * ActivationInfoItem records and converts itself to and from an indented XML string with
 * XmlSerializer. ActivationRequiredShowingOptions carries display settings for an activation
 * prompt: message text, send mode and auto-close. The XML helpers are static, so a caller can
 * serialize any instance or rebuild one from text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace QLM
{
	#region Activation information

	[ComVisible(false)]
	public class ActivationInfo
	{
		#region Members

		/// <summary>
		/// A public field, so XmlSerializer can fill it. Each item is written as its own
		/// &lt;Items&gt; element directly under the root, with no wrapper element. The
		/// XmlRoot("Item") on ActivationInfoItem applies only when an item is serialized on its
		/// own.
		/// </summary>
		[XmlElement("Items")]
		public List<ActivationInfoItem> m_Items;

		#endregion //Members

		#region Constructors

		public ActivationInfo() { }

		#endregion //Constructors

		#region Properties

		public IList<ActivationInfoItem> Items
		{
			get
			{
				// The list is created on first access, so callers of Items never get null.
				if (m_Items == null)
					m_Items = new List<ActivationInfoItem>();

				return m_Items;
			}
		}

		#endregion //Properties

		#region Public methods

		public string SaveToXmlString()
		{
			return SaveToXmlString(this);
		}

		public static string SaveToXmlString(ActivationInfo info)
		{
			return _SaveToXmlString(info);
		}

		public static ActivationInfo LoadFromXmlString(string xml)
		{
			return _LoadFromXmlString(xml);
		}

		#endregion //Public methods

		#region Private static methods

		private static string _SaveToXmlString(ActivationInfo info)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			settings.OmitXmlDeclaration = false;
			settings.Indent = true;

			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				XmlSerializer xml = new XmlSerializer(typeof(ActivationInfo));
				XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
				// Registering an empty prefix with an empty namespace keeps the serializer from
				// adding the xsi and xsd namespace declarations to the root.
				xsn.Add("", "");
				xml.Serialize(writer, info, xsn);
			}

			return sb.ToString();
		}

		private static ActivationInfo _LoadFromXmlString(string xml)
		{
			ActivationInfo info = null;
			using (StringReader sr = new StringReader(xml))
			{
				XmlSerializer xml_ser = new XmlSerializer(typeof(ActivationInfo));
				// Malformed text or an unexpected root element makes Deserialize throw
				// InvalidOperationException; a null string throws from the StringReader
				// constructor.
				info = (ActivationInfo)xml_ser.Deserialize(sr);
			}

			return info;
		}

		#endregion //Private static methods
	}

	#endregion //Activation information

	#region Activation item information

	/// <summary>
	/// This class wraps the information required for an activation request.
	/// </summary>
	[XmlRoot("Item")]
	[ComVisible(false)]
	public class ActivationInfoItem
	{
		[XmlElement("ComputerName")]
		public string ComputerName;

		[XmlElement("ComputerID")]
		public string ComputerID;

		[XmlElement("ActivationKey")]
		public string ActivationKey;

		[XmlElement("ComputerKey")]
		public string ComputerKey;

		[XmlElement("ProductVersionMajor")]
		public int ProductVersionMajor;

		[XmlElement("ProductVersionMinor")]
		public int ProductVersionMinor;

		[XmlElement("ActivationDate")]
		public DateTime ActivationDate;

		[XmlElement("UserEmail")]
		public string UserEmail;

		[XmlElement("UserFullName")]
		public string UserFullName;

		[XmlElement("ProductID")]
		public int ProductID;

		[XmlElement("ProductGUIDPersistenceKey")]
		public string ProductGUIDPersistenceKey;

		/// <summary>
		/// XmlSerializer needs this constructor. Because it stamps ActivationDate with
		/// DateTime.Now, an item read from XML without an ActivationDate element carries the time
		/// it was deserialized.
		/// </summary>
		public ActivationInfoItem()
		{
			_Init(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, DateTime.Now, string.Empty, string.Empty, 0, string.Empty);
		}

		/// <summary>
		/// The parameters come in a different order from the fields: activation key, computer key,
		/// computer ID, then name. _Init receives them in field order, so check the argument order
		/// when calling.
		/// </summary>
		public ActivationInfoItem(string ActivationKey, string ComputerKey, string ComputerID, string ComputerName)
		{
			_Init(ComputerName, ComputerID, ActivationKey, ComputerKey, 0, 0, DateTime.Now, string.Empty, string.Empty, 0, string.Empty);
		}

		public ActivationInfoItem(string ComputerName, string ComputerID, string ActivationKey, string ComputerKey, int ProductVersionMajor, int ProductVersionMinor, DateTime ActivationDate, string UserEmail, string UserFullName, int ProductID, string ProductGUIDPersistenceKey)
		{
			_Init(ComputerName, ComputerID, ActivationKey, ComputerKey, ProductVersionMajor, ProductVersionMinor, ActivationDate, UserEmail, UserFullName, ProductID, ProductGUIDPersistenceKey);
		}

		private void _Init(string ComputerName, string ComputerID, string ActivationKey, string ComputerKey, int ProductVersionMajor, int ProductVersionMinor, DateTime ActivationDate, string UserEmail, string UserFullName, int ProductID, string ProductGUIDPersistenceKey)
		{
			this.ComputerName = ComputerName;
			this.ComputerID = ComputerID;
			this.ActivationKey = ActivationKey;
			this.ComputerKey = ComputerKey;
			this.ProductVersionMajor = ProductVersionMajor;
			this.ProductVersionMinor = ProductVersionMinor;
			this.ActivationDate = ActivationDate;
			this.UserEmail = UserEmail;
			this.UserFullName = UserFullName;
			this.ProductID = ProductID;
			this.ProductGUIDPersistenceKey = ProductGUIDPersistenceKey;
		}
	}

	#endregion //Activation item information

	#region Activation required options

	public class ActivationRequiredShowingOptions
	{
		private string _Message;
		private bool _AdditionalMessageOnly;
		private bool _CancelSendMode;
		private bool _AutoCloseWindow;
		private int _AutoCloseWindowTimeout;

		/// <summary>
		/// Every constructor goes through init. The timeout defaults to 0, except in the
		/// four-argument form, which sets 10 whether or not autoCloseWindow is true.
		/// </summary>
		public ActivationRequiredShowingOptions()
		{
			init(string.Empty, false, false, false, 0);
		}

		public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly)
		{
			init(message, additionalMessageOnly, false, false, 0);
		}

		public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode)
		{
			init(message, additionalMessageOnly, cancelSendMode, false, 0);
		}

		public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow)
		{
			init(message, additionalMessageOnly, cancelSendMode, autoCloseWindow, 10);
		}

		public ActivationRequiredShowingOptions(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow, int autoCloseWindowTimeout)
		{
			init(message, additionalMessageOnly, cancelSendMode, autoCloseWindow, autoCloseWindowTimeout);
		}

		private void init(string message, bool additionalMessageOnly, bool cancelSendMode, bool autoCloseWindow, int autoCloseWindowTimeout)
		{
			_Message = message;
			_AdditionalMessageOnly = additionalMessageOnly;
			_CancelSendMode = cancelSendMode;
			_AutoCloseWindow = autoCloseWindow;
			_AutoCloseWindowTimeout = autoCloseWindowTimeout;
		}

		public string Message
		{
			get { return _Message; }
			set { _Message = value; }
		}

		public bool AdditionalMessageOnly
		{
			get { return _AdditionalMessageOnly; }
			set { _AdditionalMessageOnly = value; }
		}

		public bool CancelSendMode
		{
			get { return _CancelSendMode; }
			set { _CancelSendMode = value; }
		}

		public bool AutoCloseWindow
		{
			get { return _AutoCloseWindow; }
			set { _AutoCloseWindow = value; }
		}

		public int AutoCloseWindowTimeout
		{
			get { return _AutoCloseWindowTimeout; }
			set { _AutoCloseWindowTimeout = value; }
		}
	}

	#endregion //Activation required options
}
