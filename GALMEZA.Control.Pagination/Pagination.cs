/*
 * Draws a row of page buttons onto a host control and tracks which page is current. The row has a
 * previous arrow, page numbers with ellipses for long ranges, and a next arrow. A change to
 * CurrentPage, or an accepted change to FirstPage or LastPage, calls Init, which discards the
 * whole button list and builds a new one for the current state. Draw then measures those buttons
 * and lays them out centred in the given rectangle. Clicks go to Button_Click, which moves
 * CurrentPage and so triggers another rebuild; Init, Enable and Draw take _Locker around the
 * shared button list.
 */
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GALMEZA.Control.Pagination
{
    /// <summary>
    /// The host control given to the constructor is passed to each DrwButton that Init creates.
    /// </summary>
    public class Pagination : AModule
    {
        /// <summary>
        /// Hidden from designer serialization, so the page is not written into designer code; it
        /// starts at 1 from its field.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                // There is no range or equality check: any value is stored, PageChanged is raised
                // even when the page is unchanged, and handlers run before Init rebuilds the
                // buttons for the new page.
                _currentPage = value;
                PageChanged?.Invoke(CurrentPage);
                Init(Control);
            }
        }
        [DefaultValue(1)]
        public int FirstPage
        {
            get => _firstPage;
            set
            {
                // Zero and negative values are ignored without an error, and the previous value
                // stays. A current page below the new first page is pulled up to it, without
                // PageChanged.
                if (value > 0)
                {
                    _firstPage = value;
                    if (value > CurrentPage)
                    {
                        _currentPage = value;
                    }
                    Init(Control);
                }
            }
        }
        [DefaultValue(1)]
        public int LastPage
        {
            get { return _lastPage; }
            set
            {
                // Rejects zero, negatives and values below FirstPage, keeping the old last page. A
                // current page above the new last page is pulled down to it without raising
                // PageChanged.
                if (value > 0 && value >= FirstPage)
                {
                    _lastPage = value;
                    if (value < CurrentPage)
                    {
                        _currentPage = value;
                    }
                    Init(Control);
                    // Redraws the strip, so that the rebuilt buttons are shown and get their places.
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Handlers receive the new current page number.
        /// </summary>
        public delegate void OnPageChanged(int page);
        public event OnPageChanged PageChanged;
        private int _currentPage = 1;
        private int _firstPage = 1;
        private int _lastPage = 1;
        /// <summary>
        /// Kept in drawing order: the "&lt;" button, the page and ellipsis buttons that were
        /// chosen, then "&gt;". Init replaces the contents on each rebuild.
        /// </summary>
        private readonly List<DrwButton> _pageButtons = new List<DrwButton>();
        /// <summary>
        /// Guards _pageButtons across Init, Enable and Draw.
        /// </summary>
        private readonly object _Locker = new object();

        /// <summary>
        /// Font and the two colours are read only when Init builds buttons, so a change shows after
        /// the next page or range change; Margin is read on each Draw.
        /// </summary>
        public Font Font { get; set; } = new Font("微软雅黑", 14, FontStyle.Regular, GraphicsUnit.Pixel);
        public Padding Margin { get; set; } = new Padding(4, 2, 4, 2);
        public Color ForeColor { get; set; } = Color.FromArgb(241, 241, 241);
        public Color SelectedForeColor { get; set; } = Color.FromArgb(34, 162, 250);

        private bool _enable = true;
        public bool Enable
        {
            get { return _enable; }
            set
            {
                // The equality guard stops a repeated true from adding Button_Click twice to the
                // same button.
                if (_enable == value)
                {
                    return;
                }
                _enable = value;
                if (value)
                {
                    lock (_Locker)
                    {
                        _pageButtons.ForEach(x =>
                        {
                            // Ellipsis and empty-text buttons stay unclickable, matching the rule
                            // Init uses when it wires handlers.
                            if (x.Text != "..." && x.Text != "")
                            {
                                x.Click += Button_Click;
                            }
                        });
                    }
                }
                else
                {
                    lock (_Locker)
                    {
                        _pageButtons.ForEach(x =>
                        {
                            x.Click -= Button_Click;
                        });
                    }
                }
            }
        }
        public Pagination(System.Windows.Forms.Control control)
            : base(control)
        {
            Init(control);
        }


        private void Init(System.Windows.Forms.Control control)
        {
            lock (_Locker)
            {
                // Unhooks the old buttons before dropping them, so their clicks no longer reach
                // Button_Click.
                if (_pageButtons.Any())
                {
                    _pageButtons.ForEach(x => x.Click -= Button_Click);
                    _pageButtons.Clear();
                }
                DrwButton preButton = new DrwButton(control)
                {
                    Text = "<",
                    Tag = "Previous",
                    ForeColor = ForeColor,
                    MouseEnteredFrColor = SelectedForeColor
                };
                preButton.FocusedFont = preButton.MouseEnteredFont = preButton.Font = Font;
                preButton.BackColor = preButton.MouseEnteredBgColor = Color.Transparent;
                if (_enable)
                {
                    preButton.Click += Button_Click;
                }
                _pageButtons.Add(preButton);

                // A DrwButton is created for every page in range, but only those picked by the
                // layout rules below are added to the list.
                for (int i = FirstPage; i <= LastPage; i++)
                {
                    DrwButton pageButton = new DrwButton(control)
                    {
                        ForeColor = ForeColor,
                        MouseEnteredFrColor = SelectedForeColor
                    };
                    pageButton.FocusedFont = pageButton.MouseEnteredFont = pageButton.Font = Font;
                    pageButton.BackColor = pageButton.MouseEnteredBgColor = Color.Transparent;

                    // A short range shows every number: LastPage - FirstPage below 8, for example
                    // pages 1 to 8. Pages 1 to 9 already take the compressed layouts.
                    if (LastPage - FirstPage < 8)
                    {
                        pageButton.Text = i.ToString();
                        pageButton.Tag = "Page" + i.ToString();
                        _pageButtons.Add(pageButton);
                    }
                    else
                    {
                        // Current page within five of the start: FirstPage to FirstPage + 5, one
                        // ellipsis at FirstPage + 7, then LastPage. For 1 to 20 with current 3
                        // this gives < 1 2 3 4 5 6 ... 20 >; page 7 gets no button.
                        if (CurrentPage - FirstPage <= 5)
                        {
                            if (i <= FirstPage + 5 || i == LastPage)
                            {
                                pageButton.Text = i.ToString();
                                pageButton.Tag = "Page" + i.ToString();
                                _pageButtons.Add(pageButton);
                            }
                            else
                            {
                                if (i == FirstPage + 7)
                                {
                                    pageButton.Text = "...";
                                    pageButton.Tag = "Page...";
                                    pageButton.MouseEnteredFrColor = pageButton.ForeColor;
                                    _pageButtons.Add(pageButton);
                                }
                            }
                        }
                        else
                        {
                            // Current page within five of the end: FirstPage, an ellipsis at
                            // FirstPage + 1, then LastPage - 5 to LastPage. For 1 to 20 with
                            // current 17: < 1 ... 15 16 17 18 19 20 >.
                            if (LastPage - CurrentPage <= 5)
                            {
                                if (i == FirstPage || i >= LastPage - 5)
                                {
                                    pageButton.Text = i.ToString();
                                    pageButton.Tag = "Page" + i.ToString();
                                    _pageButtons.Add(pageButton);
                                }
                                else
                                {
                                    if (i == FirstPage + 1)
                                    {
                                        pageButton.Text = "...";
                                        pageButton.Tag = "Page...";
                                        pageButton.MouseEnteredFrColor = pageButton.ForeColor;
                                        _pageButtons.Add(pageButton);
                                    }
                                }
                            }
                            else
                            {
                                // Middle case: FirstPage, CurrentPage - 1 to CurrentPage + 2, and
                                // LastPage, with an ellipsis on each side. For 1 to 20 with
                                // current 10: < 1 ... 9 10 11 12 ... 20 >. Here the current page
                                // is more than five from either end, so the window never reaches
                                // FirstPage + 1 or LastPage - 1.
                                if (i == FirstPage || (i >= CurrentPage - 1 && i <= CurrentPage + 2) || i == LastPage)
                                {
                                    pageButton.Text = i.ToString();
                                    pageButton.Tag = "Page" + i.ToString();
                                    _pageButtons.Add(pageButton);
                                }
                                else
                                {
                                    if (i == FirstPage + 1)
                                    {
                                        pageButton.Text = "...";
                                        // The two ellipsis buttons get distinct tags. None of the
                                        // ellipsis tags is "Page" followed by a number, so the tag
                                        // lookup in Button_Click never matches them.
                                        pageButton.Tag = "Page...First";
                                        pageButton.MouseEnteredFrColor = pageButton.ForeColor;
                                        _pageButtons.Add(pageButton);
                                    }
                                    else if (i == LastPage - 1)
                                    {
                                        pageButton.Text = "...";
                                        pageButton.Tag = "Page...Last";
                                        pageButton.MouseEnteredFrColor = pageButton.ForeColor;
                                        _pageButtons.Add(pageButton);
                                    }
                                }
                            }
                        }
                    }
                    // Every layout branch adds the current page's number button, as long as
                    // CurrentPage lies between FirstPage and LastPage.
                    if (i == CurrentPage)
                    {
                        pageButton.ForeColor = SelectedForeColor;
                    }
                    if (_enable && pageButton.Text != "..." && pageButton.Text != "")
                    {
                        pageButton.Click += Button_Click;
                    }
                }

                DrwButton nextButton = new DrwButton(control)
                {
                    Text = ">",
                    Tag = "Next",
                    ForeColor = Color.FromArgb(241, 241, 241),
                    MouseEnteredFrColor = SelectedForeColor
                };
                nextButton.FocusedFont = nextButton.MouseEnteredFont = nextButton.Font = Font;
                nextButton.BackColor = nextButton.MouseEnteredBgColor = Color.Transparent;
                if (_enable)
                {
                    nextButton.Click += Button_Click;
                }
                _pageButtons.Add(nextButton);
            }
        }
        private void Button_Click(object sender, EventArgs e)
        {
            // Arrows step one page and stop at the range ends; any other text is parsed as a page
            // number. Ellipsis buttons are left out when the handler is wired.
            switch (((DrwButton)sender).Text)
            {
                case "<":
                    {
                        if (CurrentPage > FirstPage)
                        {
                            // Finds the old current button by its "Page" + number tag and resets
                            // it to ForeColor. Then it steps the page, and the setter raises
                            // PageChanged and rebuilds the strip.
                            _pageButtons.FirstOrDefault(x => (string)x.Tag == "Page" + CurrentPage.ToString()).ForeColor = ForeColor;
                            CurrentPage--;
                        }
                        break;
                    }
                case ">":
                    {
                        if (CurrentPage < LastPage)
                        {
                            _pageButtons.FirstOrDefault(x => (string)x.Tag == "Page" + CurrentPage.ToString()).ForeColor = ForeColor;
                            CurrentPage++;
                        }
                        break;
                    }
                default:
                    {
                        // Clicking the page that is already current does nothing, so PageChanged
                        // is not raised.
                        if (CurrentPage != Convert.ToInt32(((DrwButton)sender).Text))
                        {
                            _pageButtons.FirstOrDefault(x => (string)x.Tag == "Page" + CurrentPage.ToString()).ForeColor = ForeColor;
                            CurrentPage = Convert.ToInt32(((DrwButton)sender).Text);
                        }
                        break;
                    }
            }
        }
        public override void Draw(Graphics g, Rectangle rect)
        {
            lock (_Locker)
            {
                ClientRectangle = rect;
                float width = 0;
                _pageButtons.ForEach(x =>
                {
                    // First pass: the total strip width is each button's measured text width plus
                    // Margin.Left and Margin.Right.
                    width += g.MeasureString(x.Text, x.Font, 0).Width + Margin.Left + Margin.Right;
                });
                // Starts at half the spare width, so the strip sits centred; rect.Width 400 with a
                // total of 300 gives x = 50. If the buttons are wider than rect, this is negative
                // and the strip runs past both sides.
                int rectangleX = (int)Math.Ceiling((rect.Width - width) / 2);
                _pageButtons.ForEach(_x =>
                {
                    rectangleX += Margin.Left;
                    int _width = (int)Math.Ceiling(g.MeasureString(_x.Text, _x.Font, 0).Width);
                    // Each button gets a rectangle sized to its rounded-up text size. It is placed
                    // Margin.Left after the previous button and Margin.Top below rect.Y.
                    _x.Draw(g, new Rectangle(rectangleX, rect.Y + Margin.Top, _width, (int)Math.Ceiling(g.MeasureString(_x.Text, _x.Font, 0).Height)));
                    rectangleX += Margin.Right + _width;
                });
            }
        }
    }

}
