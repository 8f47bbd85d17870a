/*
 * A drawn day button that also carries the Year, Month and DayType that MonthDate assigns, so a
 * click can be turned back into a full date together with its Text.
 */
using System.Windows.Forms;
using GALMEZA.UI.Core.Controls;

namespace GALMEZA.Control.DateTimePicker
{
    internal class MonthDayBtn : DrwButton
    {
        public enum DayType
        {
            LMonth = 0,
            CMonth = 1,
            NMonth = 2
        }

        public DayType BtnType;
        public int Month;
        public int Year;

        public MonthDayBtn(System.Windows.Forms.Control control) : base(control)
        {
            Month = 1;
        }
    }
}
