using System;
using System.Collections;
using System.Configuration;

namespace GALMEZA.Common
{
    /// <summary>
    /// Looks up config section values and caches them for the lifetime of the process.
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// The cache key is sectionName + key with no separator, so ("ab","c") and ("a","bc") share
        /// an entry. A Hashtable allows one writer at a time, so writes take its SyncRoot.
        /// </summary>
        private static readonly Hashtable ListThread = new Hashtable();

        /// <summary>
        /// 获取指定节点的Value
        /// </summary>
        /// <param name="sectionName">节点名称.</param>
        /// <param name="key">value key.</param>
        /// <returns>返回节点value值</returns>
        public static string GetConfig(string sectionName, string key)
        {
            if (string.IsNullOrEmpty(sectionName) || string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("参数sectionName、key 不允许为空。");
            }

            if (ListThread.ContainsKey(sectionName + key))
                return ListThread[sectionName + key].ToString();

            // GetSection returns null for an unknown section, which makes the Contains call below
            // throw.
            IDictionary sections = (IDictionary)ConfigurationManager.GetSection(sectionName);

            if (!sections.Contains(key))
            {
                throw new ConfigurationErrorsException(string.Format("该配置文件中不存在{0}节点。", key));
            }
            // Values are cached after the first read, so config changes at runtime are not seen.
            lock (ListThread.SyncRoot)
                ListThread[sectionName + key] = sections[key].ToString();

            return ListThread[sectionName + key].ToString();
        }
    }
}
