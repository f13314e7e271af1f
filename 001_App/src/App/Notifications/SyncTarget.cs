/*
 * Base for sync targets: each subclass reports one of these kind constants as its id and supplies
 * a label.
 */
namespace App.Notifications
{
	internal abstract class SyncTarget
	{
		public const int KindStop = 1;
		public const int KindTen = 10;
		public const int KindResume = 11;
		public const int KindFile = 12;

		public abstract int GetId();

		public abstract string GetLabel();
	}
}
