/*
 * Base for the summary bars: it creates one DecimalDisplay per named figure plus a matching
 * TipModel in a BarModel, and subclasses draw whichever subset they need. Values flow in through
 * the string indexer, which writes the model and the display together, while Add, Remove and
 * SetDistance let callers change the set by key. Every subclass holds the full set of keys built
 * here, so a key read in a Draw override must be one of these or one added later through Add,
 * since the Dictionary indexer throws KeyNotFoundException for a missing key.
 */
using GALMEZA.UI.Core;
using GALMEZA.UI.Core.Common;
using GALMEZA.UI.ViewModel;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMEZA.Control.ValueDisplay;

namespace GALMEZA.Control.Bar
{
    public abstract class BaseBar : AModule
    {
        /// <summary>
        /// Holds the numeric value behind each key; the indexer getter reads from here, not from
        /// the displays.
        /// </summary>
        protected BarModel DataSource;
        /// <summary>
        /// Keyed by the string used in the indexer and in Draw overrides; this key can differ from
        /// the label passed to the display.
        /// </summary>
        protected Dictionary<string, DecimalDisplay> Displays = new Dictionary<string, DecimalDisplay>();

        protected BaseBar(System.Windows.Forms.Control control) : base(control)
        {
            // Created before any display so that the loop at the end of the constructor has a
            // model to fill.
            DataSource = new BarModel();
            // Every display starts at 0. Dictionary.Add throws on a repeated key, so each key
            // added here must be unique. The first three entries use VERTICAL direction and are
            // the ones given TextFontBig just below.
            Displays.Add("今日盈亏", new DecimalDisplay(0, "今日盈亏", control, true, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("持仓市值", new DecimalDisplay(0, "持仓市值", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("今日胜率", new DecimalDisplay(0, "今日胜率", control, true, 3, 2, DecimalDisplay.DisplayValueType.RADIO, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("可用资金", new DecimalDisplay(0, "可用资金", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("冻结资金", new DecimalDisplay(0, "冻结资金", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("总资金", new DecimalDisplay(0, "总资金", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("购买力", new DecimalDisplay(0, "购买力", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("爆仓额", new DecimalDisplay(0, "爆仓额", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("今日交易额", new DecimalDisplay(0, "今日交易额", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("交易笔数", new DecimalDisplay(0, "交易笔数", control, false, 20, 0, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("多头市值", new DecimalDisplay(0, "多头市值", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("空头市值", new DecimalDisplay(0, "空头市值", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("风险率", new DecimalDisplay(0, "风险率", control, true, 30, 2, DecimalDisplay.DisplayValueType.RADIO, DecimalDisplay.DisplayDirection.HORIZON));
            // Fonts are set through ValueFont after the entries exist; each of these lines must
            // come after the Add for its key, or the lookup throws.
            Displays["今日盈亏"].ValueFont = FontCommon.TextFontBig;
            Displays["持仓市值"].ValueFont = FontCommon.TextFontBig;
            Displays["今日胜率"].ValueFont = FontCommon.TextFontBig;
            Displays.Add("月盈亏", new DecimalDisplay(0, "月盈亏", control, true, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            // The key has a month prefix but the label does not, so the month and day rows can
            // show the same label text while staying separate entries.
            Displays.Add("月交易笔数", new DecimalDisplay(0, "交易笔数", control, false, 10, 0, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("月交易总量", new DecimalDisplay(0, "交易总量", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("日盈亏", new DecimalDisplay(0, "日盈亏", control, true, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("日交易笔数", new DecimalDisplay(0, "交易笔数", control, false, 10, 0, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("日交易总量", new DecimalDisplay(0, "交易总量", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("总购买力", new DecimalDisplay(0, "总购买力", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("已分配购买力", new DecimalDisplay(0, "已分配购买力", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("可分配购买力", new DecimalDisplay(0, "可分配购买力", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("保证金账户", new DecimalDisplay(0, "保证金账户", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("资产净值", new DecimalDisplay(0, "资产净值", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("融资金额", new DecimalDisplay(0, "融资金额", control, false, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("利润账户", new DecimalDisplay(0, "利润账户", control, true, 3, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.VERTICAL));
            Displays.Add("交易员数", new DecimalDisplay(0, "交易员数", control, false, 20, 0, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("日盈亏(已平仓)", new DecimalDisplay(0, "日盈亏(已平仓)", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("分配购买力", new DecimalDisplay(0, "分配购买力", control, false, 5, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("日盈亏(含持仓)", new DecimalDisplay(0, "日盈亏(含持仓)", control, false, 10, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("净盈亏(含持仓)", new DecimalDisplay(0, "净盈亏(含持仓)", control, false, 48, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("总费用", new DecimalDisplay(0, "总费用", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("平均交易笔数", new DecimalDisplay(0, "平均交易笔数", control, false, 20, 0, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("平均交易总量", new DecimalDisplay(0, "平均交易总量", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            Displays.Add("平均净盈亏", new DecimalDisplay(0, "平均净盈亏", control, false, 20, 2, DecimalDisplay.DisplayValueType.NORMAL, DecimalDisplay.DisplayDirection.HORIZON));
            // These keys, read by the boss bars' Draw overrides, get the bold large font.
            Displays["月盈亏"].ValueFont = FontCommon.TextFontBigBold;
            Displays["月交易笔数"].ValueFont = FontCommon.TextFontBigBold;
            Displays["月交易总量"].ValueFont = FontCommon.TextFontBigBold;
            Displays["日盈亏"].ValueFont = FontCommon.TextFontBigBold;
            Displays["日交易笔数"].ValueFont = FontCommon.TextFontBigBold;
            Displays["日交易总量"].ValueFont = FontCommon.TextFontBigBold;
            Displays["总购买力"].ValueFont = FontCommon.TextFontBigBold;
            Displays["可分配购买力"].ValueFont = FontCommon.TextFontBigBold;
            Displays["已分配购买力"].ValueFont = FontCommon.TextFontBigBold;
            Displays["资产净值"].ValueFont = FontCommon.TextFontBigBold;
            Displays["融资金额"].ValueFont = FontCommon.TextFontBigBold;
            Displays["保证金账户"].ValueFont = FontCommon.TextFontBigBold;
            Displays["利润账户"].ValueFont = FontCommon.TextFontBigBold;
            Displays["交易员数"].ValueFont = FontCommon.TextFontBigBold;
            Displays["日盈亏(已平仓)"].ValueFont = FontCommon.TextFontBigBold;
            Displays["分配购买力"].ValueFont = FontCommon.TextFontBigBold;
            Displays["日盈亏(含持仓)"].ValueFont = FontCommon.TextFontBigBold;
            Displays["日盈亏"].ValueFont = FontCommon.TextFontBigBold;
            Displays["总费用"].ValueFont = FontCommon.TextFontBigBold;
            Displays["平均交易笔数"].ValueFont = FontCommon.TextFontBigBold;
            Displays["平均净盈亏"].ValueFont = FontCommon.TextFontBigBold;
            Displays["平均交易总量"].ValueFont = FontCommon.TextFontBigBold;
            // Runs after every built-in display is added, so each key gets a TipModel starting at
            // 0 and the indexer finds an entry in both collections for every key created here.
            foreach (var key in Displays.Keys)
            {
                DataSource.Add(new TipModel(key, 0));
            }
        }

        /// <summary>
        /// The getter reads only the model; the setter writes the model and then the display, so
        /// the drawn value matches the stored one. For example, this["日盈亏"] = 12.5m stores 12.5 in
        /// the TipModel and sets that display's Data to 12.5.
        /// </summary>
        public decimal this[string index]
        {
            get { return DataSource[index].Value; }
            set
            {
                DataSource[index].Value = value;
                Displays[index].Data = value;
            }
        }

        /// <summary>
        /// Changes the Distance of one display; an unknown key returns without any change or
        /// exception.
        /// </summary>
        public void SetDistance(string key, int distance)
        {
            DecimalDisplay display;
            if (!Displays.TryGetValue(key, out display))
            {
                return;
            }
            display.Distance = distance;
        }

        /// <summary>
        /// Each concrete bar supplies its own fixed caption.
        /// </summary>
        public abstract string Title { get; }

        /// <summary>
        /// Registers an extra display under a new title and throws if the title is already used.
        /// Only Displays changes here; no TipModel is added to DataSource.
        /// </summary>
        public virtual void Add(string tipTitle, DecimalDisplay display)
        {
            if (Displays.ContainsKey(tipTitle))
            {
                throw new System.Exception("已经包含该项" + tipTitle);
            }
            Displays.Add(tipTitle, display);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits: DataSource.Remove runs only when the display was removed,
        /// and the result is true only when both removals succeed. A title present in Displays but
        /// not in the model returns false even though its display is gone.
        /// </summary>
        public virtual bool Remove(string tipTitle)
        {
            return (Displays.Remove(tipTitle) && DataSource.Remove(tipTitle));
        }
    }
}
