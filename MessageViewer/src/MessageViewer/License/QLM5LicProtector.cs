using System;
using MessageViewer.Helpers;

namespace MessageViewer.License
{
	/// <summary>
	/// Licence protection through the QLM licence engine (QLM.LicenseValidator). The licence state
	/// comes from validating the stored keys: a valid evaluation is Evaluation, any other valid
	/// licence Permanent, and everything else (no keys, refused or expired keys) Expired.
	/// </summary>
	public class QLM5LicProtector : BaseLicProtector
	{
		private QLM.LicenseValidator _validator;
		private string _activationKey = string.Empty;
		private string _serialKey = string.Empty;
		private LicType _license = LicType.Expired;

		public QLM5LicProtector()
		{
		}

		internal QLM.LicenseValidator Validator
		{
			get { return _validator; }
		}

		public override bool Init()
		{
			_validator = new QLM.LicenseValidator();
			_Validate();
			return true;
		}

		public override LicType License()
		{
			return _license;
		}

		/// <summary>
		/// Evaluation days left; 0 when expired, -1 for a permanent licence.
		/// </summary>
		public override int DaysLeft()
		{
			if (LicType.Permanent == _license)
			{
				return -1;
			}
			return (LicType.Evaluation == _license) ? Math.Max(0, _validator.GetDaysRemaining()) : 0;
		}

		/// <summary>
		/// The stored licence key; empty while only the trial key is stored.
		/// </summary>
		public override string SerialKey()
		{
			return QLM.LicenseValidator.IsTrialKey(_activationKey) ? string.Empty : _activationKey;
		}

		/// <summary>
		/// The stored computer key (the answer to an activation of this computer).
		/// </summary>
		public override string PcKey()
		{
			return _serialKey ?? string.Empty;
		}

		/// <summary>
		/// The name this computer is activated under.
		/// </summary>
		public override string PcId()
		{
			return QLM.LicenseValidator.GetComputerName();
		}

		/// <summary>
		/// The computer id the licence server links the activation key to on this computer.
		/// </summary>
		public override string LicenseLinkId(string activationKey)
		{
			return QLM.LicenseValidator.GetMachineIdentity(activationKey);
		}

		/// <summary>
		/// Activates the key for this computer through the licence server. A refusal throws
		/// ErrorDialogException with the server's reason.
		/// </summary>
		public override bool Activate(string key)
		{
			using (Log log = new Log("QLM5LicProtector.Activate"))
			{
				LicenseData data;
				try
				{
					data = _validator.ActivateLicense2(key);
				}
				catch (Exception e)
				{
					log.Warning(e.Message);
					throw new ErrorDialogException(e);
				}
				if (!data.IsLicensed())
				{
					log.Warning(data.GetActivationToken());
					throw new ErrorDialogException(data.GetActivationToken());
				}
				return Activate(QLM.LicenseValidator.NormalizeKey(key), data.GetLicenseInfo().ComputerKey);
			}
		}

		/// <summary>
		/// Takes the key with the computer key given for it (manual activation): both are kept when
		/// the engine accepts them, else ErrorDialogException is thrown.
		/// </summary>
		public override bool Activate(string key, string pckey)
		{
			using (Log log = new Log("QLM5LicProtector.Activate2"))
			{
				bool isLocal = false;
				bool valid;
				try
				{
					valid = _validator.ValidateLicenseKey(key, pckey, ref isLocal);
				}
				catch (Exception e)
				{
					log.Warning(e.Message);
					throw new ErrorDialogException(e);
				}
				if (!valid && !isLocal)
				{
					string reason = string.Format(QLM.LVLocalizableStrings.LV_Err_ActivateLicenseFailedBecauseFormat, "the key is not valid for this computer");
					log.Warning(reason);
					throw new ErrorDialogException(reason);
				}
				_validator.SaveKeys(key, pckey);
				_Validate();
				return LicType.Expired != _license;
			}
		}

		/// <summary>
		/// Releases the stored key at the licence server; a refusal throws ErrorDialogException.
		/// What the release reports is logged.
		/// </summary>
		public override bool Deactivate()
		{
			using (Log log = new Log("QLM5LicProtector.Deactivate"))
			{
				string information = string.Empty;
				bool released;
				try
				{
					released = _validator.DeactivateLicense(_activationKey, out information);
				}
				catch (Exception e)
				{
					log.Warning(e.Message);
					throw new ErrorDialogException(e);
				}
				if (released)
				{
					log.Info(information);
				}
				else
				{
					log.Warning(information);
				}
				_Validate();
				return released;
			}
		}

		/// <summary>
		/// Validates the stored keys (the trial key when none are stored) and sets the licence
		/// state from the result.
		/// </summary>
		private void _Validate()
		{
			using (Log log = new Log("QLM5LicProtector.Validate"))
			{
				string activationKey = string.Empty;
				string serialKey = string.Empty;
				bool isLocal = false;
				bool valid = false;
				try
				{
					_validator.LoadKeys(ref activationKey, ref serialKey);
					valid = _validator.ValidateLicense2(ref isLocal, activationKey, serialKey);
				}
				catch (Exception e)
				{
					log.Warning(e.Message);
				}
				_activationKey = activationKey ?? string.Empty;
				_serialKey = serialKey ?? string.Empty;
				if (valid || isLocal)
				{
					_license = _validator.IsEvaluationActive() ? LicType.Evaluation : LicType.Permanent;
				}
				else
				{
					_license = LicType.Expired;
				}
				log.Info(_license.ToString());
			}
		}
	}
}
