using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using TALMEBEX.FoodBenefitsEBT;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.Infrastructure.Library.Services;
using TALMEBEX.Infrastructure.Library.UI;
using TALMEBEX.Services.Stubs;

namespace TALMEBEX.Shell
{
    /// <summary>
    /// The start: builds the root work item with the application's services, shows the main
    /// window and loads the Food Benefits (EBT) module as CAB would.
    /// </summary>
    public static class Program
    {
        #region Constants

        /// <summary>
        /// The key of the main window in the root work item's items.
        /// </summary>
        public const string ShellItemName = "Shell";

        #endregion

        #region Methods

        /// <summary>
        /// Starts the program on the data file named as the first argument, else on the sample.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml");
            WorkItem rootWorkItem = CreateRootWorkItem(dataFile);
            Application.Run(rootWorkItem.Items.Get<ShellForm>(ShellItemName));
        }

        /// <summary>
        /// Builds the root work item: the translator service, the services loaded from the data
        /// file, the main window with its workspaces, and the module, loaded and run. Exceptions
        /// that no handler catches are reported from then on.
        /// </summary>
        public static WorkItem CreateRootWorkItem(string dataFile)
        {
            Application.ThreadException -= OnThreadException;
            Application.ThreadException += OnThreadException;
            WorkItem rootWorkItem = new WorkItem();
            rootWorkItem.InitializeRootWorkItem();
            rootWorkItem.Services.Add<IEntityTranslatorService>(new EntityTranslatorService());
            StandInServices.AddTo(rootWorkItem, dataFile);

            ShellForm shell = rootWorkItem.Items.AddNew<ShellForm>(ShellItemName);
            rootWorkItem.Workspaces.Add(shell.MainWorkspace, "MainWorkspace");
            rootWorkItem.Workspaces.Add(new WindowWorkspace(shell), "ModalWindows");

            ModuleInit module = (ModuleInit)rootWorkItem.Items.AddNew(typeof(ModuleInitializer));
            module.AddServices();
            module.Load();
            return rootWorkItem;
        }

        /// <summary>
        /// Reports an exception that no handler caught; the program goes on.
        /// </summary>
        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion
    }
}
