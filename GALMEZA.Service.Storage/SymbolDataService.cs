/*
 * Loads reference data into the shared Instance. At construction it reads a
 * strategy-number-to-account dictionary from an encrypted Excel workbook and a channel list from
 * another workbook, both under the roaming application data folder. Refresh rebuilds a
 * case-insensitive contract lookup from FutureInfos, exposed through DicFutrueInfo. Each loader
 * catches and logs its own errors, so a missing or bad file leaves that data empty or null instead
 * of stopping construction.
 */
using GALMEZA.FutureMarket.Protubuf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMEZA.Common.Export;
using GALMEZA.Common.Logs;
using GALMEZA.Service.Storage.Model;

namespace GALMEZA.Service.Storage
{
    /// <summary>
    /// 交易接口
    /// </summary>
    public class SymbolDataService : ISymbolDataService
    {
        /// <summary>
        /// 合约字典，按代码代码匹配
        /// </summary>
        private Dictionary<string, FutureInfo> _dicFutrueInfo;


        /// <summary>
        /// 刷新配置信息
        /// </summary>
        public static async void Refresh()
        {
           
            // Rebuilds only the shared Instance's lookup; any other SymbolDataService object keeps
            // its own dictionary.
            Instance.CreateDic();
        }

        /// <summary>
        /// 合约列表
        /// </summary>
        public List<FutureInfo> FutureInfos { get; }

        public List<ChannelInfo> channelInfos { get; set; }

        public Dictionary<string, StrategyNoAccount> strategyNoAccountDic { get; set; }

        


        /// <summary>
        /// 全局实例
        /// </summary>
        public static SymbolDataService Instance { get; } = new SymbolDataService();

        /// <summary>
        /// 构造方法
        /// </summary>
        public SymbolDataService()
        {
            // The two loaders are independent; a failure in the first is caught inside it, so the
            // channel list still loads.
            InitStrategyNoAccount();

            InitchannelInfoList();

        }

        private void InitStrategyNoAccount()
        {

            try
            {
                // Created before reading so the dictionary is empty, not null, when the workbook
                // throws or yields no table.
                strategyNoAccountDic = new Dictionary<string, StrategyNoAccount>();
      
                string excelPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VTradeBoss\\boss_strategyno_account.xlsx";
                var putTable = EncryptedExcelReader.ReadToDataTable(excelPath, "pro_strategyno", 0, true);
                if (putTable == null)
                {
                    return;
                }
                CanvertTableToStrategyNoAccount(putTable);
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error($"初始化沽空列表异常:{ex}");
            }

        }

        private void CanvertTableToStrategyNoAccount(DataTable putTable)
        {
            // Columns are read by position: 0 account, 1 strategy number, 2 VPN flag, 3 IP flag.
            for (int row = 0; row < putTable.Rows.Count; row++)
            {
                // The try is per row, so one bad row is logged and skipped while later rows still
                // load.
                try
                {
                    string account = putTable.Rows[row][0].ToString().Trim();

                    // Excel can hand long account numbers over as text such as "1.5E+3"; that
                    // parses to 1500.0 and is rewritten as "1500". Any fraction is truncated by
                    // the Int64 cast.
                    if (IsScientificNotation(account) && double.TryParse(account, out double d))
                    {
                        account = ((Int64)d).ToString();
                    }

                    string strategyno = putTable.Rows[row][1].ToString().Trim();

                    // bool.TryParse takes only "true" or "false" in any letter case; anything
                    // else, such as "1" or an empty cell, leaves the check on.
                    if (!bool.TryParse(putTable.Rows[row][2].ToString().Trim(), out bool checkVPN))
                    {
                        checkVPN = true;
                    }
                    if (!bool.TryParse(putTable.Rows[row][3].ToString().Trim(), out bool checkIp))
                    {
                        checkIp = true;
                    }
                    StrategyNoAccount strategyNoAccount = new StrategyNoAccount()
                    {
                        account = account,
                        strategyno = strategyno,
                        checkvpn = checkVPN,
                        checkip = checkIp
                    };

                    // With duplicate strategy numbers the first row wins and later ones are
                    // dropped without a log entry.
                    if (!strategyNoAccountDic.ContainsKey(strategyno))
                    {
                        strategyNoAccountDic.Add(strategyno, strategyNoAccount);
                    }

                }
                catch (Exception ex)
                {
                    // row + 1 turns the zero-based index into a one-based row count for the log.
                    Logger.Singleton.Error($"转换策略号和账号信息异常,行数:{row + 1},异常信息:{ex}");
                }
            }
        }



        /// <summary>
        /// Only a cheap shape test: text holding an E and starting with a digit or sign. "-2E5" and
        /// "1E" pass, "E5" and "12345" fail; the double.TryParse after it does the real validation.
        /// </summary>
        public static bool IsScientificNotation(string str)
        {
            if (String.IsNullOrWhiteSpace(str))
            {
                return false;
            }

            // Upper-casing lets a lower-case e match as well.
            str = str.Trim().ToUpper();

            return str.Contains("E") && (str.StartsWith("0")|| str.StartsWith("1") || str.StartsWith("2") || str.StartsWith("3") || str.StartsWith("4") || str.StartsWith("5")
                    || str.StartsWith("6") || str.StartsWith("7") || str.StartsWith("8") || str.StartsWith("9") || str.StartsWith("-") || str.StartsWith("+"));
        }

        /// <summary>
        /// 合约字典，按代码代码匹配
        /// </summary>
        public Dictionary<string, FutureInfo> DicFutrueInfo
        {
            get { return _dicFutrueInfo; }
        }

        /// <summary>
        /// 创建合约字典，按代码代码匹配  港股期货
        /// </summary>
        private void CreateDic()
        {
            // OrdinalIgnoreCase lets "hsi2406" find a contract whose symbol is "HSI 2406", once
            // spaces are removed below.
            Dictionary<string, FutureInfo> dic = new Dictionary<string, FutureInfo>(StringComparer.OrdinalIgnoreCase);
            // With no contract list the method returns early and DicFutrueInfo keeps whatever it
            // held before.
            if (Instance.FutureInfos == null)
            {
                return;
            }
            //新建字典跟合约文件一样，不需要去重
            foreach (FutureInfo futureInfo in Instance.FutureInfos)
            {
                //合约去掉空格
                string symbol = futureInfo.Symbol.Replace(" ", "");
                // Symbols equal after space removal and case folding collide; the first in
                // FutureInfos is kept.
                if (!dic.ContainsKey(symbol))
                {
                    dic.Add(symbol, futureInfo);
                }
            }
            // Assigned only after filling, so readers of DicFutrueInfo see the old dictionary or
            // the complete new one, never a half-built one.
            _dicFutrueInfo = dic;
        }



        private void InitchannelInfoList()
        {
            try
            {
                string excelPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\VTradeBoss\\channellist.xlsx";
                var putTable = CommonLb.ExcelHelper.ExcelToDataTableNpoi(excelPath);
                // If reading or mapping throws, channelInfos stays null, so callers must allow for
                // that.
                channelInfos = putTable.ToList<ChannelInfo>();
            }
            catch (Exception ex)
            {
                Logger.Singleton.Error($"初始化沽空列表异常:{ex}");
            }
        }

        /// <summary>
        /// 获取所有港股期货信息
        /// </summary>
        private List<FutureInfo> GetHKFuturesInfo()
        {

            try
            {
                return null;
            }
            catch (Exception ex)
            {
                Logger.Singleton.Info("获取所有港股期货信息异常：" + ex.Message);
                return new List<FutureInfo>();
            }
        }
    }
}
