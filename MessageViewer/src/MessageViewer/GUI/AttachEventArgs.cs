/*
 * Carries an integer index and one of three actions (Run, OpenWith, Save) to event handlers, both
 * fixed at construction.
 */
using System;

namespace MessageViewer.GUI
{
	public class AttachEventArgs : EventArgs
	{
		public enum TypeEvent { Run, OpenWith, Save };

		private TypeEvent _type;
		private int _index;

		public AttachEventArgs(int index, TypeEvent type)
		{
			_type = type;
			_index = index;
		}

		public int Index
		{
			get { return _index; }
		}

		public TypeEvent Type
		{
			get { return _type; }
		}
	}
}
