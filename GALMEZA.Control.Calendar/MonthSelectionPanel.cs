/*
 * Shows a year header with back and forward arrows above a four-by-three grid of month panels, and
 * reports choices through MonthChanged and YearChanged. The constructor builds the header and the
 * twelve panels and wires their clicks. A month click goes through the SelectedMonth setter, which
 * checks the date against today and AllowFuture, moves the highlight and raises MonthChanged.
 * Arrow clicks change SelectedYear, refresh each panel's Future flag and raise YearChanged, while
 * ProfitAndLossList pushes one value per month into the grid in the same row-major order used to
 * place the panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMEZA.UI.Core.Common;

namespace GALMEZA.Control.Calendar
{
    /// <summary>
    /// 页面月份组件
    /// </summary>
    public class MonthSelectionPanel : TableLayoutPanel
    {
        /// <summary>
        /// Raised with the year and month after an accepted month choice, including when the same
        /// month is chosen again.
        /// </summary>
        public delegate void OnMonthChanged(int year, int month);

        /// <summary>
        /// Raised only by the arrow clicks, not by assigning SelectedYear directly.
        /// </summary>
        public delegate void OnYearChanged(int year);

        public event OnMonthChanged MonthChanged;
        public event OnYearChanged YearChanged;

        private int _selectedYear = DateTime.Today.Year;
        private int _selectedMonth = DateTime.Today.Month;
        private List<decimal> _profitAndLossList = new List<decimal>();
        private readonly Label _yearLabel;
        private readonly List<MonthPanel> _monthPanelList;

        public int SelectedYear
        {
            get { return _selectedYear; }
            // Writes the bare number to the header; the arrow handlers then overwrite it with the
            // 年 suffix. Assigning here neither refreshes the panels' Future flags nor raises
            // YearChanged.
            set
            {
                if (_selectedYear != value)
                {
                    _selectedYear = value;
                    _yearLabel.Text = SelectedYear.ToString();
                }
            }
        }

        public int SelectedMonth
        {
            get { return _selectedMonth; }
            set
            {
                // A value outside 1 to 12 makes the DateTime constructor throw
                // ArgumentOutOfRangeException. Because the first day of the current month is never
                // after today, the current month always passes; any later month passes only when
                // AllowFuture is set. A rejected month changes nothing and raises no event.
                var tmpDt = new DateTime(SelectedYear, value, 1);
                if (tmpDt <= DateTime.Today || (tmpDt > DateTime.Today && AllowFuture))
                {
                    _selectedMonth = value;
                    
                    // Clears the highlight on every month panel; the header panel has no name, so
                    // the Contains test skips it.
                    foreach (System.Windows.Forms.Control control in Controls)
                    {
                        if (control.Name.Contains("Month"))
                        {
                            ((MonthPanel) control).Selected = false;
                        }
                    }
                    ((MonthPanel) Controls.Find("Month" + SelectedMonth.ToString(), false)[0]).Selected = true;
                    MonthChanged?.Invoke(SelectedYear, SelectedMonth);
                }
            }
        }

        /// <summary>
        /// 年月是否允许选择未来
        /// </summary>
        public bool AllowFuture { get; set; }

        public List<decimal> ProfitAndLossList
        {
            get { return _profitAndLossList; }
            set
            {
                _profitAndLossList = value;
                // Any exception here is discarded, including a null list failing at Count, and the
                // field still keeps the new value.
                try
                {
                    // Index 0 lands on January at column 0, row 1, and index 11 on December at
                    // column 3, row 3. A shorter list leaves the remaining panels unchanged, and
                    // entries past twelve are ignored.
                    var loopIndex = 0;
                    for (int y = 1; y < 4; y++)
                    {
                        for (int x = 0; x < 4; x++)
                        {
                            if (ProfitAndLossList.Count > loopIndex)
                            {
                                ((MonthPanel) GetControlFromPosition(x, y)).ProfitAndLoss = ProfitAndLossList[loopIndex];
                            }
                            loopIndex++;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Shadows the base property and only returns the 7 stored by the constructor, so the base
        /// grid is not changed through it; Hidden keeps the designer from writing it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int ColumnCount { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int RowCount { get; }

        /// <summary>
        /// Hands back the base collection; Hidden keeps the designer from serializing the styles
        /// the constructor adds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TableLayoutColumnStyleCollection ColumnStyles => base.ColumnStyles;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TableLayoutRowStyleCollection RowStyles => base.RowStyles;

        public MonthSelectionPanel()
        {
            _selectedYear = DateTime.Today.Year;
            _selectedMonth = DateTime.Today.Month;
            _profitAndLossList = new List<decimal>();

            ColumnCount = 7;
            RowCount = 7;

            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            // Row 0 is the fixed 26 px header; the three percent rows share the remaining height
            // for the months.
            RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));

            // The header labels are placed from this width once, at construction, so they center
            // on 557 / 2 = 278 px and do not move on a later resize.
            Size = new Size(557, 328);
            DoubleBuffered = true;
            Padding = Margin = new Padding(0);

            //创建标题行
            var parentYearPanel = new System.Windows.Forms.Control()
            {
                Margin = new Padding(0),
                BackColor = Color.FromArgb(36, 56, 83),
                Dock = DockStyle.Fill
            };
            // A plain control holds the three header labels at absolute positions across all four
            // columns.
            Controls.Add(parentYearPanel, 0, 0);
            SetColumnSpan(parentYearPanel, 4);

            var leftLabel = new Label()
            {
                Text = "<",
                Font = new Font("微软雅黑", 12, FontStyle.Bold, GraphicsUnit.Pixel),
                Width = 15
            };
            leftLabel.SetLableSelectedLeftRightStyle();
            parentYearPanel.Controls.Add(leftLabel);

            _yearLabel = new Label()
            {
                Text = SelectedYear + "年",
                ForeColor = Color.FromArgb(241, 241, 241),
                Font = new Font("微软雅黑", 12, FontStyle.Bold, GraphicsUnit.Pixel),
                AutoSize = true,
            };
            parentYearPanel.Controls.Add(_yearLabel);

            var rightLabel = new Label()
            {
                Text = ">",
                Font = new Font("微软雅黑", 12, FontStyle.Bold, GraphicsUnit.Pixel),
                Width = 15
            };
            rightLabel.SetLableSelectedLeftRightStyle();
            leftLabel.Click += (sender, e) =>
            {
                SelectedYear--;
                _yearLabel.Text = SelectedYear + "年";
                // Recomputes Future for the new year; month + 1 converts the zero-based list index
                // to a calendar month.
                for (var month = 0; month < 12; month++)
                {
                    _monthPanelList[month].Future = new DateTime(SelectedYear, month + 1, 1) > DateTime.Today;
                }
                YearChanged?.Invoke(SelectedYear);
            };
            rightLabel.Click += (sender, e) =>
            {
                // Moving forward is allowed when the next year is not after the current year, or
                // when AllowFuture is set.
                if (SelectedYear + 1 <= DateTime.Today.Year ||
                    (SelectedYear + 1 > DateTime.Today.Year && AllowFuture))
                {
                    SelectedYear++;
                    _yearLabel.Text = SelectedYear + "年";
                    for (var month = 0; month < 12; month++)
                    {
                        _monthPanelList[month].Future = new DateTime(SelectedYear, month + 1, 1) > DateTime.Today;
                    }
                    YearChanged?.Invoke(SelectedYear);
                }
            };
            parentYearPanel.Controls.Add(rightLabel);
            // Subtracting half the text height from 13, half the header height, centers each label
            // vertically. For example, if the year text measures 60 px, the year label sits at 278
            // - 30 = 248, the left arrow at 248 - 38 = 210 and the right arrow at 278 + 30 + 20 =
            // 328.
            leftLabel.Location = new Point(
                Width / 2 - TextRenderer.MeasureText(_yearLabel.Text, _yearLabel.Font).Width / 2 - 38,
                13 - TextRenderer.MeasureText(leftLabel.Text, leftLabel.Font).Height / 2);
            _yearLabel.Location = new Point(Width / 2 - TextRenderer.MeasureText(_yearLabel.Text, _yearLabel.Font).Width / 2,
                13 - TextRenderer.MeasureText(_yearLabel.Text, _yearLabel.Font).Height / 2);
            rightLabel.Location = new Point(
                Width / 2 + TextRenderer.MeasureText(_yearLabel.Text, _yearLabel.Font).Width / 2 + 20,
                13 - TextRenderer.MeasureText(rightLabel.Text, rightLabel.Font).Height / 2);

            //创建月份12个
            _monthPanelList = new List<MonthPanel>();
            for (var month = 1; month <= 12; month++)
            {
                var mp = new MonthPanel()
                {
                    Month = month,
                    Name = "Month" + month.ToString()
                };
                // Marks only months whose first day is after today.
                if (new DateTime(SelectedYear, month, 1) > DateTime.Today)
                {
                    mp.Future = true;
                }
                // The click goes through SelectedMonth, so the same date check and event apply.
                mp.Click += (sender, e) => { SelectedMonth = ((MonthPanel) sender).Month; };
                _monthPanelList.Add(mp);
            }

            var controlIndex = 0;
            // Places panels row by row: January to April in row 1, May to August in row 2 and
            // September to December in row 3.
            for (var y = 1; y < 4; y++)
            {
                for (var x = 0; x < 4; x++)
                {
                    Controls.Add(_monthPanelList[controlIndex], x, y);
                    controlIndex++;
                }
            }
        }
    }
}
