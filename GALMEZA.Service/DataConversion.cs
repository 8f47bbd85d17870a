/*
 * Builds derived objects from base objects by copying properties through reflection, and converts
 * full-width characters to half-width ones.
 */
using GALMEZA.Service.TradeModel.Hs.Risk;
using System;

namespace GALMEZA.Service
{
    /// <summary>
    /// 数据转换帮助类
    /// </summary>
    public class DataConversion
    {
        public static TChild Parent2Child<TParent, TChild>(TParent parent)
            where TChild : TParent, new()
        {
            TChild child = new TChild();

            Type type = typeof(TParent);

            // Only public properties of TParent that are both readable and writable are copied;
            // properties declared only on TChild keep their default values.
            foreach (var item in type.GetProperties())
            {
                if (item.CanRead && item.CanWrite)
                {
                    item.SetValue(child, item.GetValue(parent, null), null);
                }
            }

            return child;
        }

        //全角转换为半角函数
        public static string ToDBC(string value)
        {
            // Null and empty input both return an empty string, so callers never get null back.
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }

            char[] c = value.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // 12288 is the ideographic space, which becomes an ordinary ASCII space.
                if (c[i] == 12288)
                {
                    c[i] = (char)32;
                }
                else if ((c[i] > 65280) && (c[i] < 65375))
                {
                    c[i] = (char)(c[i] - 65248);
                }
            }

            return new string(c);
        }
    }
}
