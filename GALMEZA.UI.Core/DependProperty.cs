/*
 * Registers named property descriptors and refuses a second registration of the same name and
 * owner type for the life of the process. Values come either from the descriptor's default or,
 * when a source type is given, through Style.Current.
 */
using System;
using System.Collections.Generic;

namespace GALMEZA.UI.Core
{
    public class DependProperty
    {

        public int Hash;
        public Type ValueType;
        public object DefaultValue;
        static readonly HashSet<int> hashSet = new HashSet<int>();
        public static DependProperty Register(string ptyName, Type valueType, object defautlValue = null, Type ownerType = null)
        {
            int hash = ptyName.GetHashCode();
            var comHash = hash;
            if (ownerType != null)
            {
                // The XOR mixes the owner into the uniqueness key only; Hash keeps the name-only
                // code.
                comHash ^= ownerType.GetHashCode();
            }
            if (!hashSet.Add(comHash))
            {
                throw new Exception("DependProperty已经存在");
            }
            return new DependProperty
            {
                ValueType = valueType,
                Hash = hash,
                DefaultValue = defautlValue
            };
        }

        private DependProperty() { }


        public TValue GetValue<TValue>(Type sourceType)
        {
            if (sourceType == null)
            {
                if (DefaultValue != null)
                {
                    // Unboxing needs the exact type, so a boxed int default read as GetValue<long>
                    // throws InvalidCastException.
                    return (TValue)DefaultValue;
                }
                else
                {
                    return default(TValue);
                }
            }
            return Style.Current.GetValue<TValue>(this, sourceType);
        }
    }
}
