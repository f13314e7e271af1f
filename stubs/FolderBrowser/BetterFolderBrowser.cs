// Stand-in for the third-party folder picker WK.Libraries.BetterFolderBrowserNS.BetterFolderBrowser,
// which is not available from NuGet. It offers the members the manager uses, over the standard
// FolderBrowserDialog (one folder at a time). Compiled into the manager as a linked file.
using System.Windows.Forms;

namespace WK.Libraries.BetterFolderBrowserNS
{
    public class BetterFolderBrowser
    {
        public string Title { get; set; } = "";

        /// <summary>Folder the dialog starts in.</summary>
        public string RootFolder { get; set; } = "";

        /// <summary>Only one folder can be picked; true is accepted but picks one folder.</summary>
        public bool Multiselect { get; set; }

        public string SelectedPath { get; private set; } = "";

        public DialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Title;
                dialog.SelectedPath = RootFolder;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    SelectedPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
