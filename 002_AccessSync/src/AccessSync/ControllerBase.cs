using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace AccessSync
{
    /// <summary>
    /// Start of the manager: runs the main form of the wizard a factory creates. The art is not
    /// shipped (see Images), so the one resource lookup the manager's assembly cannot satisfy is
    /// answered with an empty resource set, and every picture getter returns null.
    /// </summary>
    internal abstract class ControllerBase
    {
        protected static void Run(Func<Form> createMainForm)
        {
            AppDomain.CurrentDomain.ResourceResolve += AnswerMissingResource;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(createMainForm());
        }

        private static Assembly AnswerMissingResource(object sender, ResolveEventArgs args)
        {
            return args.RequestingAssembly == typeof(ControllerBase).Assembly ? new EmptyResources() : null;
        }

        /// <summary>
        /// An assembly whose every resource is an empty resource set.
        /// </summary>
        private sealed class EmptyResources : Assembly
        {
            public override Stream GetManifestResourceStream(string name)
            {
                var stream = new MemoryStream();
                new ResourceWriter(stream).Generate();
                stream.Position = 0;
                return stream;
            }
        }
    }
}
