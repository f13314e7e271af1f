/*
 * Application entry point: the STA-threaded Main passes Run a lambda that creates a
 * MainNet2CSVSyncServerConfigFormCtrl and returns its MainForm; internals are visible to the Tests
 * assembly.
 */
using Net2CSVSyncServerMgr.Controller;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace AccessSync {

    internal class ConfigFormFactory : ControllerBase {

        private static MainNet2CSVSyncServerConfigFormCtrl CreateController() {
            return new MainNet2CSVSyncServerConfigFormCtrl();
        }

        public ConfigFormFactory() {
        }

        [System.STAThread]
        private static void Main() {
            Run(() => CreateController().MainForm);
        }
    }

}
