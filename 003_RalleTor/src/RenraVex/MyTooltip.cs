/*
 * Attaches a new ToolTip with a title and text to a control; it appears after one second, hides
 * after two seconds and shows even when the form is inactive.
 */
using System.Windows.Forms;

namespace RenraVex
{
    public class MyTooltip
    {
        public static void Addtooltip(Control ctrl, string title, string toolt, bool IsBalloon)
        {
            var tooltip = new ToolTip
            {
                ToolTipTitle = title,
                UseFading = true,
                UseAnimation = true,
                IsBalloon = IsBalloon,
                ShowAlways = true,

                AutoPopDelay = 2000,
                InitialDelay = 1000,
                ReshowDelay = 100,
            };
            tooltip.SetToolTip(ctrl, toolt);//controlに関連付ける
        }
    }
}
