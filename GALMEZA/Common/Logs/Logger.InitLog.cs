using log4net.Config;

namespace GALMEZA.Common.Logs
{
    public partial class Logger
    {
        /// <summary>
        /// 按程序配置文件（App.config）中的 log4net 节点配置日志
        /// </summary>
        private void InitLog()
        {
            // Until this runs, log4net has no appenders and log calls write nothing.
            XmlConfigurator.Configure();
        }
    }
}
