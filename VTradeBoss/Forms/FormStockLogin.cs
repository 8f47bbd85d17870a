/*
 * Takes the trading password for a read-only account, logs in through VTradeLogin, and closes with
 * DialogResult.OK on success. The form holds two text boxes and a hand-drawn DrwButton whose focus
 * is tracked apart from the text boxes. BtnLogin_ClickAsync checks the inputs and awaits the
 * login. It uses _isLoggingIn both to make the button a cancel toggle and to let LoginResult
 * decide whether a finished login may still close the form. AddBackground paints the labels, any
 * error text and the button.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GALMEZA.Service.Market.StockMarket;
using GALMEZA.Service.VTrade;
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Controls;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Forms;
using GALMEZA.Service.Storage.GlobolConfig;
using VTradeBoss.Properties;
using VTradeBoss.Theme;

namespace VTradeBoss.Forms
{
    public class FormStockLogin : NoBorderForm
    {
        private string _lastError;
        /// <summary>
        /// Error row area as computed by the last paint; the click handler invalidates it so a new
        /// message appears.
        /// </summary>
        private Rectangle _rctError;
        private bool _loginResultStock;
        private bool _loginResultFuture;
        /// <summary>
        /// True from the start of a login attempt until it fails, closes the form or is cancelled.
        /// A click while it is true acts as cancel.
        /// </summary>
        private bool _isLoggingIn;
        private readonly DrwButton _btnLogin;
        private readonly DefTextBox _txtStockAccount;
        private readonly DefTextBox _txtStockPwd;
        private GlobolConfigServer globolConfigServer;

        protected override bool IsNeedDescICon
        {
            get { return false; }
        }

        public FormStockLogin()
        {
            globolConfigServer = GlobolConfigServer.Instance;
            Icon = Resources.icon_32_app;
            Text = Desc = "交易登录";
            MinimizeBox = false;
            // Enter and Tab are typed in the password box; OnKeyPress below handles them.
            KeyPreview = true;
            BackColor = ColorCommon.CrFormBack;
            ClientSize = new Size(348, 260);
            StartPosition = FormStartPosition.CenterScreen;

            //账号
            _txtStockAccount = new DefTextBox
            {
                BackColor = Color.White,
                Font = CustomFont.MsgTextFont,
                PaddingEx = new Padding(5, 5, 10, 0),
                IsRoundBorder = true,
                BorderPositon = DefTextBox.BorderPos.Left | DefTextBox.BorderPos.Right | DefTextBox.BorderPos.Top | DefTextBox.BorderPos.Bottom,
                BorderColor = Color.FromArgb(196, 196, 201),
                FocusBorderColor = Color.FromArgb(100, 100, 105),
                Location = new Point(108, 80),
                Size = new Size(216, 30),
                Text = "00000000",
                Enabled = false
            };

            // Only here is the account filled from the strategy account. Otherwise it keeps the
            // placeholder, which the click handler treats as an account without trading
            // permission.
            if (HsLogin.Instance.IsLv2)
            {
                _txtStockAccount.Text = VTradeLogin.Instance.strategyNoAccount.strategyno;
            }
            Controls.Add(_txtStockAccount);
            //密码
            _txtStockPwd = new DefTextBox
            {
                Font = CustomFont.MsgTextFont,
                PaddingEx = new Padding(5, 5, 10, 0),
                IsRoundBorder = true,
                BorderPositon = DefTextBox.BorderPos.Left | DefTextBox.BorderPos.Right | DefTextBox.BorderPos.Top | DefTextBox.BorderPos.Bottom,
                BorderColor = Color.FromArgb(196, 196, 201),
                FocusBorderColor = Color.FromArgb(100, 100, 105),
                Location = new Point(108, 130),
                Size = new Size(216, 30),
                PasswordChar = '●',
                PlaceHolder = "请输入交易密码"
            };
            // Focusing the password box clears the drawn button's focus state, so only one element
            // looks focused.
            _txtStockPwd.GotFocus += ControlGotFocus;
            Controls.Add(_txtStockPwd);

            // The button is not a child control. AddBackground paints it and the form passes it
            // clicks.
            _btnLogin = new DrwButton(this) { Text = "登  录" };
            _btnLogin.FocusedFont = _btnLogin.Font = CustomFont.BtnFontBig;
            _btnLogin.MouseEnteredFont = CustomFont.BtnFontBig;
            _btnLogin.Click += BtnLogin_ClickAsync;

        }

        private void ControlGotFocus(object sender, EventArgs e)
        {
            DrwUnFocus();
        }

        private async void BtnLogin_ClickAsync(object sender, EventArgs e)
        {
            _btnLogin.Focused = true;
            // The placeholder account stops login before any call is made. An empty password sends
            // focus back to its box.
            if (_txtStockAccount.Text.Equals("00000000"))
            {
                _lastError = "交易账号未开通权限，请联系客服处理";
            }
            else if (string.IsNullOrEmpty(_txtStockPwd.Text))
            {
                _txtStockPwd.Focus();
                _lastError = "请输入密码";
            }
            else
            {
                // A click while an attempt is pending goes to the else branch, which only clears
                // the flag and restores the caption. The awaited call keeps running, but its
                // result can no longer close the form.
                if (!_isLoggingIn)
                {
                    _isLoggingIn = true;
                    _btnLogin.Text = "取  消";
                    // The login sends the account from strategyNoAccount, not the text in the
                    // account box.
                    _loginResultStock = await VTradeLogin.Instance.LoginTradeAsync(VTradeLogin.Instance.strategyNoAccount.account, _txtStockPwd.Text);

                    //新风控暂时无用
                    _loginResultFuture = false;
                    bool tranPrivilege = true;

                    // On failure the flag is cleared here, so the caption returns to login and the
                    // password box regains focus for another try.
                    if (!_loginResultStock || !tranPrivilege)
                    {
                        _lastError = _loginResultStock ? "风控密码不正确" : "密码不正确";
                        _loginResultStock = false;
                        _txtStockPwd.Focus();
                        _btnLogin.Text = "登  录";
                        _isLoggingIn = false;
                    }
                    if (_loginResultStock || _loginResultFuture)//只要有一个登录成功，就退出登录页面
                    {
                        LoginResult();
                    }
                }
                else
                {
                    _btnLogin.Text = "登  录";
                    _isLoggingIn = false;
                }
            }
            _btnLogin.Focused = false;
            Invalidate(_rctError);
        }

        private void LoginResult()
        {
            // The form closes with OK only if no cancel happened during the await. A cancelled but
            // successful login leaves the form open with the login caption restored.
            if (_isLoggingIn)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                _btnLogin.Text = "登  录";
            }
            _isLoggingIn = false;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '\t':
                    ProcessTabKeyPress();
                    break;
                case '\r':
                    // Enter goes through the button's OnClick, so the key acts like a press on the
                    // drawn button.
                    _btnLogin.OnClick(null);
                    break;
            }
            base.OnKeyPress(e);
        }

        private void ProcessTabKeyPress()
        {
            DrwUnFocus();
            // Focus alternates between two places. It moves from the password box to the drawn
            // button, and from anywhere else, including the button, back to the password box.
            if (_txtStockPwd.Focused)
            {
                _btnLogin.Focused = true;
                return;
            }

            _txtStockPwd.Focus();
        }

        private void DrwUnFocus()
        {
            _btnLogin.Focused = false;
        }

        protected override void AddBackground(Graphics g)
        {
            var y = ClientRectangle.Top + 34;
            var x = ClientRectangle.Left + 3;
            // The rounded panel fills the client area below a 34px title strip, inset 3px on the
            // left and 4px on the right and bottom. Quality settings are reset to default after
            // the fill.
            var pathAccount = DrawUtil.DrawRoundRect(x, y, ClientRectangle.Right - x - 4, ClientRectangle.Bottom - y - 4, 3);
            if (null != pathAccount)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.CompositingQuality = CompositingQuality.HighQuality;
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(241, 244, 250)))
                {
                    g.FillPath(brush, pathAccount);
                }

                g.SmoothingMode = SmoothingMode.Default;
                g.InterpolationMode = InterpolationMode.Default;
                g.CompositingQuality = CompositingQuality.Default;
            }

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(36, 56, 83)))
            {
                // Each label is right-aligned in a box ending 5px left of its text box. With x at
                // 3 and the box at 108, that runs from 8 to 103.
                var acctRect = new Rectangle(x + 5, _txtStockAccount.Top, _txtStockAccount.Left - x - 10, _txtStockAccount.Height);
                g.DrawString("资金账号", CustomFont.MsgTextFontBig, brush, acctRect, StringFormats.MiddleRight);
                acctRect = new Rectangle(x + 5, _txtStockPwd.Top, _txtStockPwd.Left - x - 10, _txtStockPwd.Height);
                g.DrawString("交易密码", CustomFont.MsgTextFontBig, brush, acctRect, StringFormats.MiddleRight);
            }
            if (!string.IsNullOrEmpty(_lastError))
            {
                _rctError = new Rectangle(_txtStockPwd.Left + 8, _txtStockPwd.Bottom + 4, ClientRectangle.Right - _txtStockPwd.Left, 16);
                g.DrawString(_lastError, CustomFont.TextFont, new SolidBrush(Color.FromArgb(245, 19, 0)), _rctError, StringFormats.TopLeft);
            }

            y = _txtStockPwd.Bottom + 40;
            // The button follows the password box: y is 40px below its bottom, which is 200 with
            // the box at 130 and 30 high. Its width is the client width minus 238, which is 110 at
            // 348.
            _btnLogin.Draw(g, new Rectangle(x + 116, y, ClientRectangle.Width - 238, 26));
        }

        //重写鼠标点击方法，不然在用户点击任何别的地方，输入框也会获取焦点
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!_btnLogin.ClientRectangle.Contains(e.Location))
            {
                base.OnMouseDown(e);
            }
        }

    }
}
