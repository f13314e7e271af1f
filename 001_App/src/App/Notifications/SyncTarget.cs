namespace App.Notifications
{
	internal abstract class SyncTarget
	{
		public const int KindPlain = 1;
		public const int KindTen = 10;
		public const int KindEleven = 11;
		public const int KindTwelve = 12;

		public abstract int GetId();

		public abstract string GetLabel();
	}
}
