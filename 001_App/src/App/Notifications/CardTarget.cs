/*
 * A sync target whose name comes from the string table unless a caller supplies one, and whose
 * mode records which of the two constructors chose that name.
 */
using App.Text;

namespace App.Notifications
{
	internal class CardTarget : SyncTarget
	{
		private TargetMode mode;
		private string name = StringTable.GetString12();

		public CardTarget()
		{
			mode = TargetMode.Default;
		}

		public CardTarget(string strName)
		{
			name = strName;
			mode = TargetMode.Custom;
		}

		public string GetName()
		{
			return name;
		}

		public TargetMode GetMode()
		{
			return mode;
		}

		/// <summary>
		/// Reports KindStop, which has the value 1.
		/// </summary>
		public override int GetId()
		{
			return KindStop;
		}

		public override string GetLabel()
		{
			return StringTable.GetString326();
		}

		public enum TargetMode
		{
			Default = 0,
			Custom = 1
		}
	}
}
