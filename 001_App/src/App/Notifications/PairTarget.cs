using App.Text;

namespace App.Notifications
{
	internal class PairTarget : SyncTarget
	{
		private string first;
		private string second;

		public string GetFirst()
		{
			return first;
		}
		private void SetFirst(string value)
		{
			first = value;
		}

		public string GetSecond()
		{
			return second;
		}
		private void SetSecond(string value)
		{
			second = value;
		}

		public PairTarget(string strSecond, string strFirst)
		{
			SetSecond(strSecond);
			SetFirst(strFirst);
		}

		public override int GetId()
		{
			return KindFile;
		}

		public override string GetLabel()
		{
			return StringTable.GetString327();
		}
	}
}
