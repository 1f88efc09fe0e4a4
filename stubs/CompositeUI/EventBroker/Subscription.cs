// Stand-in for the Composite UI Application Block (CAB): one subscriber of an event-broker topic.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>A subscriber method of a topic and the thread it runs on.</summary>
    internal sealed class Subscription
    {
        #region Members

        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
        private readonly int _uiThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

        public Subscription(object target, MethodInfo method, WorkItem workItem, ThreadOption thread)
        {
            this.Target = target;
            this.Method = method;
            this.WorkItem = workItem;
            this.Thread = thread;
        }

        public object Target { get; }

        public MethodInfo Method { get; }

        public WorkItem WorkItem { get; }

        public ThreadOption Thread { get; }

        public bool Removed { get; set; }

        /// <summary>Calls the subscriber on its thread; returns the exception it threw (null for none or for background calls).</summary>
        public Exception Invoke(object sender, EventArgs e)
        {
            Exception failure = null;
            if (this.Thread == ThreadOption.Background)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    Exception backgroundFailure = this.Call(sender, e);
                    Trace.WriteLineIf(backgroundFailure != null, "Background subscriber failed: " + backgroundFailure);
                });
            }
            else if (this.Thread == ThreadOption.UserInterface && this._uiContext != null && System.Threading.Thread.CurrentThread.ManagedThreadId != this._uiThreadId)
            {
                this._uiContext.Send(state => failure = this.Call(sender, e), null);
            }
            else if (this.Thread == ThreadOption.UserInterface && this._uiContext == null && Application.OpenForms.Count > 0 && Application.OpenForms[0].InvokeRequired)
            {
                Application.OpenForms[0].Invoke(new MethodInvoker(() => failure = this.Call(sender, e)));
            }
            else
            {
                failure = this.Call(sender, e);
            }

            return failure;
        }

        private Exception Call(object sender, EventArgs e)
        {
            try
            {
                ParameterInfo[] parameters = this.Method.GetParameters();
                if (parameters.Length != 2 || (e != null && !parameters[1].ParameterType.IsInstanceOfType(e)))
                {
                    throw new ArgumentException("The subscriber " + this.Method.DeclaringType.Name + "." + this.Method.Name + " does not accept " + e?.GetType().Name + ".");
                }

                this.Method.Invoke(this.Target, new object[] { sender, e });
                return null;
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                return ex.InnerException;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        #endregion
    }
}
