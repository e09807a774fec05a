/*
 * Abstract base for license back ends. Subclasses must report the license type, days left and
 * serial key. The virtual activation and machine-id members default to empty strings or success.
 * Dispose runs the overridable Dispose(bool) at most once and swallows any exception it throws.
 */
using System;

namespace MessageViewer.License {
    public abstract class BaseLicProtector : IDisposable {
        protected BaseLicProtector() { }

        public abstract LicType License();
        public abstract int DaysLeft();
        public abstract string SerialKey();

        private bool _Disposed = false;

        #region virtual methods
        public virtual string LicenseLinkId(string activationKey) {
            return string.Empty;
        }

        public virtual string PcId() {
            return string.Empty;
        }

        public virtual string PcKey() {
            return string.Empty;
        }

        public virtual bool Init() {
            return true;
        }

        public virtual bool Activate(string key) {
            return true;
        }

        public virtual bool Activate(string key, string pckey) {
            return true;
        }

        public virtual bool Deactivate() {
            return true;
        }
        #endregion

        #region disposing
        public void Dispose() {
            doDispose(true);
            GC.SuppressFinalize(this);
        }

        private void doDispose(bool disposing) {
            if (_Disposed) {
                // already disposed
                return;
            }

            try {
                Dispose(disposing);
            } catch (Exception) {
                // absorb any errors on cleanup
            }

            // The flag is set even when the override threw, so a second Dispose call returns at
            // once and never retries the cleanup.
            _Disposed = true;
        }

        protected virtual void Dispose(bool disposing) {
            // do nothing by default
        }
        #endregion
    }
}
