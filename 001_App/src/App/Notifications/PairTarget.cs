/*
 * A sync target holding a source path and a copy path, both fixed at construction because the
 * setters are private. It reports KindFile (12) as its id and takes its label from the string
 * table.
 */
using App.Text;

namespace App.Notifications
{
	internal class PairTarget : SyncTarget
	{
		private string copyPath;
		private string sourcePath;

		public string GetCopyPath()
		{
			return copyPath;
		}
		private void SetCopyPath(string value)
		{
			copyPath = value;
		}

		public string GetSourcePath()
		{
			return sourcePath;
		}
		private void SetSourcePath(string value)
		{
			sourcePath = value;
		}

		public PairTarget(string strSourcePath, string strCopyPath)
		{
			SetSourcePath(strSourcePath);
			SetCopyPath(strCopyPath);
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
