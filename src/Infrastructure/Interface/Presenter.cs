using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Base of the presenters of the MVP views. The view is handed in by the view itself (its
    /// [CreateNew] Presenter setter sets View), the work item by injection. Disposing the
    /// presenter takes it out of its work item, which ends its event subscriptions.
    /// </summary>
    public abstract class Presenter<TView> : IDisposable
    {
        #region Fields

        private TView _view;
        private WorkItem _workItem;
        private bool _disposed;

        // The wait cursor is application wide: nested locks are counted so that only the
        // outermost unlock gives the pointer back.
        private static int _lockDepth;
        private static bool _tempUnlocked;

        #endregion

        #region Properties

        /// <summary>
        /// The view this presenter drives.
        /// </summary>
        public TView View
        {
            get { return this._view; }
            set { this._view = value; }
        }

        /// <summary>
        /// The work item the presenter was built in (the module's controlled work item).
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return this._workItem; }
            set { this._workItem = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called by the view once it is ready (from its OnLoad): the presenter loads its data
        /// and has the view bind it. Nothing to do by default.
        /// </summary>
        public virtual void OnViewReady()
        {
        }

        /// <summary>
        /// Closes the view in the workspace that shows it, looking through the workspaces of the
        /// presenter's work item and then of its parents (the module's views are shown in the
        /// shell's workspaces, and the work item no longer holds them as smart parts once they
        /// are shown). A view that no workspace holds is closed as a form, or removed from its
        /// parent control.
        /// </summary>
        protected void CloseView()
        {
            object view = this._view;
            if (view == null)
            {
                return;
            }

            IWorkspace workspace = this.FindWorkspaceShowing(view);
            if (workspace != null)
            {
                workspace.Close(view);
                return;
            }

            Form form = view as Form;
            if (form != null)
            {
                if (!form.IsDisposed)
                {
                    form.Close();
                }

                return;
            }

            System.Windows.Forms.Control control = view as System.Windows.Forms.Control;
            if (control != null && control.Parent != null)
            {
                control.Parent.Controls.Remove(control);
            }
        }

        private IWorkspace FindWorkspaceShowing(object view)
        {
            // Workspaces are found by name: each name is looked up in the presenter's work item
            // and, failing that, in its parents (the shell's root work item holds them).
            WorkItem workItem = this._workItem;
            if (workItem == null)
            {
                return null;
            }

            foreach (string name in Constants.WorkspaceNames.All)
            {
                IWorkspace workspace = workItem.Workspaces[name];
                if (workspace != null && workspace.SmartParts != null && workspace.SmartParts.Contains(view))
                {
                    return workspace;
                }
            }

            return null;
        }

        /// <summary>
        /// Shows the wait cursor while a process runs; pair every call with UnLockMouse (in a
        /// finally). Calls nest.
        /// </summary>
        protected void LockMouse()
        {
            _lockDepth++;
            _tempUnlocked = false;
            this.ApplyWaitCursor(true);
        }

        /// <summary>
        /// Ends a LockMouse; the normal cursor comes back when the outermost lock ends.
        /// </summary>
        protected void UnLockMouse()
        {
            if (_lockDepth > 0)
            {
                _lockDepth--;
            }

            if (_lockDepth == 0)
            {
                _tempUnlocked = false;
                this.ApplyWaitCursor(false);
            }
        }

        /// <summary>
        /// Lifts the wait cursor while a dialog (a message, the signature pad) needs the clerk,
        /// without ending the lock; TempReLockMouse puts it back.
        /// </summary>
        protected void TempUnLockMouse()
        {
            if (_lockDepth > 0)
            {
                _tempUnlocked = true;
            }

            this.ApplyWaitCursor(false);
        }

        /// <summary>
        /// Puts back the wait cursor lifted by TempUnLockMouse, if the lock is still in force.
        /// </summary>
        protected void TempReLockMouse()
        {
            if (_tempUnlocked && _lockDepth > 0)
            {
                this.ApplyWaitCursor(true);
            }

            _tempUnlocked = false;
        }

        private void ApplyWaitCursor(bool wait)
        {
            Cursor.Current = wait ? Cursors.WaitCursor : Cursors.Default;

            System.Windows.Forms.Control view = this._view as System.Windows.Forms.Control;
            if (view != null && !view.IsDisposed)
            {
                view.UseWaitCursor = wait;
                Form top = view.TopLevelControl as Form;
                if (top != null && top != view && !top.IsDisposed)
                {
                    top.UseWaitCursor = wait;
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Takes the presenter out of its work item, so the event broker drops its
        /// subscriptions and publications.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            this._disposed = true;
            if (disposing && this._workItem != null)
            {
                this._workItem.Items.Remove(this);
            }
        }

        #endregion
    }
}
