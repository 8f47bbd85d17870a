using System;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using GALMEZA.Service.ProLoginManage.ProLoginManageServer;
using GALMEZA.Service.ProLoginManage.ServerImp;
using GALMEZA.Service.Storage;
using GALMEZA.UI.Core.Forms;
using VTradeBoss.Forms;

namespace VTradeBoss
{
    public static class Program
    {
        /// <summary>
        /// 程序入口：建立服务容器，运行登录窗体
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created; otherwise WinForms throws
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            var provider = BuildServiceProvider();
            Application.Run(provider.GetRequiredService<FormLogin>());
        }

        /// <summary>
        /// 注册服务与窗体；登录成功后 FrmLoginBase.GotoMainForm 从容器取出 FormNavi
        /// </summary>
        public static ServiceProvider BuildServiceProvider()
        {
            var services = new ServiceCollection();
            // The container does not dispose an instance that was passed in.
            services.AddSingleton<ISymbolDataService>(SymbolDataService.Instance);
            services.AddSingleton<IProLoginManageClient, ProLoginManageClient>();
            services.AddSingleton<IProLoginManageServerIo, ProLoginManageServerIo>();
            services.AddSingleton<FormLogin>();
            services.AddSingleton<FormNavi>();
            // FormNavi resolves a new one each time the previous one is closed and disposed.
            services.AddTransient<FormRisks>();
            services.AddTransient<FrmRiskStatus>();
            var provider = services.BuildServiceProvider();
            // This is assigned before FormLogin runs, so a successful login can reach FormNavi.
            // Because FormNavi is a singleton, every call returns the same form.
            FrmLoginBase.CreateMainForm = () => provider.GetRequiredService<FormNavi>();
            return provider;
        }
    }
}
