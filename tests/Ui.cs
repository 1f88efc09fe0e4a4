using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using TALMEBEX.Shell;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Runs test code on one user-interface thread with a message loop, as the program runs, and
    /// starts the program there.
    /// </summary>
    internal static class Ui
    {
        #region Fields

        private static readonly Control _marshal;

        #endregion

        #region Constructor

        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control marshal = null;
            Thread thread = new Thread(() =>
            {
                marshal = new Control();
                IntPtr handle = marshal.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            _marshal = marshal;
            // The message loop ends before the test domain unloads, so no late paint of a popup
            // left open meets the unload.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => _marshal.Invoke(new MethodInvoker(Application.ExitThread));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The sample data file the program starts on.
        /// </summary>
        public static string SampleDataFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml"); }
        }

        /// <summary>
        /// Runs the action on the user-interface thread and rethrows what it throws.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            _marshal.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Starts the program as Main does (on the sample data file unless another is named),
        /// shows its main window, runs the test with the root work item, then closes the window.
        /// </summary>
        public static void Start(Action<WorkItem, ShellForm> test, string dataFile = null)
        {
            Run(() =>
            {
                WorkItem root = Program.CreateRootWorkItem(dataFile ?? SampleDataFile);
                ShellForm shell = root.Items.Get<ShellForm>(Program.ShellItemName);
                shell.Show();
                try
                {
                    test(root, shell);
                }
                finally
                {
                    shell.Close();
                    shell.Dispose();
                }
            });
        }

        /// <summary>
        /// Runs inspect on the next smart part the named workspace shows (a modal popup is open
        /// while inspect runs; inspect closes it).
        /// </summary>
        public static void OnNextShown(WorkItem root, string workspaceName, Action<object> inspect)
        {
            IWorkspace workspace = root.Workspaces.Get(workspaceName);
            EventHandler<WorkspaceEventArgs> handler = null;
            handler = (sender, e) =>
            {
                workspace.SmartPartActivated -= handler;
                inspect(e.SmartPart);
            };
            workspace.SmartPartActivated += handler;
        }

        /// <summary>
        /// Answers every message box shown while the action runs and returns their texts.
        /// </summary>
        public static List<string> AnsweringMessageBoxes(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        texts.Add(text == null ? form.Text : Convert.ToString(text.GetValue(form)));
                        form.DialogResult = answer;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        #endregion
    }
}
