using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using MessageViewer;

namespace MessageViewer.GUI
{
    /// <summary>
    /// User choices offered on the evaluation form: buy, enter a key or cancel.
    /// </summary>
    public enum EvaluationAction
    {
        /// <summary>
        /// Show to buy now form.
        /// </summary>
        BuyNow,
        
        /// <summary>
        /// Enter license info
        /// </summary>
        EnterKey,
        
        /// <summary>
        /// Cancel current operation
        /// </summary>
        Cancel
    }
}
