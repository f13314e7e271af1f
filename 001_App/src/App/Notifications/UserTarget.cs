/*
 * A sync target with no state that reports KindResume (11) as its id and takes its label from the
 * string table.
 */
using App.Text;

namespace App.Notifications
{
	internal class UserTarget : SyncTarget
	{
		public override int GetId()
		{
			return KindResume;
		}

		public override string GetLabel()
		{
			return StringTable.GetString325();
		}
	}
}
