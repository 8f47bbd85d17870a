using System;

namespace GALMEZA.Common.Extends
{
    /// <summary>
    /// 携带一个字符串的事件参数
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public string Value { get; set; }

        /// <summary>
        /// Value has a public setter, so handlers can replace it.
        /// </summary>
        public StringEventArgs(string value)
        {
            Value = value;
        }
    }
}
