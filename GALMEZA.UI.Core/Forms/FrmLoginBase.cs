using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMEZA.Common.Logs;
using GALMEZA.Service.Storage;
using GALMEZA.Service.Storage.Model;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.Core.Controls;

namespace GALMEZA.UI.Core.Forms
{
    /// <summary>
    /// 登录窗体基类：账号、密码、渠道选择、错误提示和登录按钮，回车登录，记住上次登录的账号。
    /// 登录成功后窗体缩成欢迎动画，打开主窗体后隐藏。
    /// </summary>
    public abstract class FrmLoginBase : NoBorderForm
    {
        /// <summary>
        /// 创建主窗体，由程序入口设置
        /// </summary>
        public static Func<Form> CreateMainForm { get; set; }

        protected readonly ISymbolDataService symbolDataService;

        protected readonly DefTextBox TxtAccount;
        protected readonly DefTextBox TxtPassword;
        protected readonly DrwButton BtnLogin;
        private readonly ComboBox _cmbChannel;

        private readonly Rectangle _rctError = new Rectangle(40, 256, 280, 18);
        private string _lastLoginError;
        private bool _isLogined;

        /// <summary>
        /// 欢迎动画（登录成功后显示）
        /// </summary>
        protected abstract Bitmap BmpGifWelcome { get; }

        /// <summary>
        /// 实盘logo
        /// </summary>
        protected abstract Image ProLogoImage { get; }

        /// <summary>
        /// 模拟盘logo
        /// </summary>
        protected abstract Image SimLogoImage { get; }

        /// <summary>
        /// 记住账号的文件路径
        /// </summary>
        protected abstract string AccRecordName { get; }

        /// <summary>
        /// 登录（登录按钮和回车）
        /// </summary>
        protected abstract void Login(object sender, EventArgs e);

        /// <summary>
        /// 平台：0 实盘，其他为模拟盘
        /// </summary>
        protected int Flag { get; set; }

        /// <summary>
        /// 选中的渠道，没有渠道时为 null
        /// </summary>
        protected ChannelInfo selectChannelInfo
        {
            get { return _cmbChannel.SelectedItem as ChannelInfo; }
        }

        /// <summary>
        /// 最近一次登录错误，显示在登录按钮上方
        /// </summary>
        protected string LastLoginError
        {
            get { return _lastLoginError; }
            set
            {
                _lastLoginError = value;
                Invalidate(_rctError);
            }
        }

        /// <summary>
        /// 正在登录
        /// </summary>
        protected bool IsLogining { get; set; }

        /// <summary>
        /// 已登录：隐藏输入框，播放欢迎动画
        /// </summary>
        protected bool IsLogined
        {
            get { return _isLogined; }
            set
            {
                _isLogined = value;
                if (value)
                {
                    TxtAccount.Visible = TxtPassword.Visible = _cmbChannel.Visible = false;
                    ImageAnimator.Animate(BmpGifWelcome, OnWelcomeFrameChanged);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 欢迎动画在屏幕上的位置：工作区居中，动画原大小
        /// </summary>
        protected Rectangle WelcomeGifRect
        {
            get
            {
                var area = Screen.FromControl(this).WorkingArea;
                return new Rectangle(area.X + (area.Width - BmpGifWelcome.Width) / 2, area.Y + (area.Height - BmpGifWelcome.Height) / 2, BmpGifWelcome.Width, BmpGifWelcome.Height);
            }
        }

        protected FrmLoginBase(ISymbolDataService symbolDataService)
        {
            this.symbolDataService = symbolDataService;
            BackColor = ColorCommon.CrFormBack;
            ClientSize = new Size(360, 340);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;

            TxtAccount = NewTextBox(130, "请输入策略编号");
            TxtPassword = NewTextBox(175, "请输入密码");
            TxtPassword.PasswordChar = '●';
            _cmbChannel = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = FontCommon.MsgTextFont,
                Location = new Point(40, 220),
                Size = new Size(280, 30),
                DisplayMember = "numberName"
            };
            // channelInfos is null when channellist.xlsx could not be read.
            if (symbolDataService.channelInfos != null && symbolDataService.channelInfos.Count > 0)
            {
                _cmbChannel.Items.AddRange(symbolDataService.channelInfos.ToArray());
                _cmbChannel.SelectedIndex = 0;
            }
            Controls.Add(TxtAccount);
            Controls.Add(TxtPassword);
            Controls.Add(_cmbChannel);

            BtnLogin = new DrwButton(this) { Text = "登  录", BackColor = FontColorCommon.CrTableTitleSelect };
            BtnLogin.FocusedFont = BtnLogin.MouseEnteredFont = BtnLogin.Font = FontCommon.BtnFontBig;
            BtnLogin.Click += Login;
        }

        /// <summary>
        /// 读取记住的账号
        /// </summary>
        /// <param name="e"></param>
        private static DefTextBox NewTextBox(int y, string placeHolder)
        {
            return new DefTextBox
            {
                Font = FontCommon.MsgTextFont,
                PaddingEx = new Padding(5, 5, 10, 0),
                IsRoundBorder = true,
                BorderPositon = DefTextBox.BorderPos.Left | DefTextBox.BorderPos.Right | DefTextBox.BorderPos.Top | DefTextBox.BorderPos.Bottom,
                BorderColor = Color.FromArgb(196, 196, 201),
                FocusBorderColor = Color.FromArgb(100, 100, 105),
                Location = new Point(40, y),
                Size = new Size(280, 30),
                PlaceHolder = placeHolder
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                if (File.Exists(AccRecordName))
                {
                    TxtAccount.Text = File.ReadAllText(AccRecordName).Trim();
                }
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error("读取登录账号异常", ex);
            }
            ActiveControl = string.IsNullOrEmpty(TxtAccount.Text) ? TxtAccount : TxtPassword;
        }

        /// <summary>
        /// 回车登录
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' && !IsLogined)
            {
                e.Handled = true;
                Login(BtnLogin, EventArgs.Empty);
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// 记住账号，打开主窗体，隐藏登录窗体
        /// </summary>
        protected void GotoMainForm()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(AccRecordName));
                File.WriteAllText(AccRecordName, TxtAccount.Text.Trim());
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error("保存登录账号异常", ex);
            }
            var mainForm = CreateMainForm();
            mainForm.Show();
            // The login form owns the message loop, so it is hidden, not closed.
            Hide();
            ImageAnimator.StopAnimate(BmpGifWelcome, OnWelcomeFrameChanged);
        }

        private void OnWelcomeFrameChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void AddBackground(Graphics g)
        {
            if (IsLogined)
            {
                ImageAnimator.UpdateFrames(BmpGifWelcome);
                g.DrawImage(BmpGifWelcome, ClientRectangle);
                return;
            }
            var logo = Flag == 0 ? ProLogoImage : SimLogoImage;
            // The logo is centred above the account box, scaled down to at most 70 px high.
            var logoHeight = Math.Min(logo.Height, 70);
            var logoWidth = logo.Width * logoHeight / Math.Max(logo.Height, 1);
            g.DrawImage(logo, new Rectangle((ClientSize.Width - logoWidth) / 2, 40, logoWidth, logoHeight));
            if (!string.IsNullOrEmpty(LastLoginError))
            {
                using (var brush = new SolidBrush(Color.FromArgb(245, 19, 0)))
                {
                    g.DrawString(LastLoginError, FontCommon.TextFont, brush, _rctError, StringFormats.MiddleLeft);
                }
            }
            BtnLogin.Draw(g, new Rectangle(40, 284, 280, 32));
        }
    }
}
