/*
 * Holds a titled decimal whose setter raises ValueSetEvent on every assignment, including the
 * constructor's, which runs before any handler can subscribe.
 */
namespace GALMEZA.UI.ViewModel
{
    public class TipModel
    {
        public string Title { get; set; }
        public decimal Value
        {
            get => InnerValue;
            set
            {
                InnerValue = value;
                ValueSetEvent?.Invoke(this, value);
            }
        }

        public TipModel(string title, decimal value)
        {
            Title = title;
            Value = value;
        }

        public System.EventHandler<decimal> ValueSetEvent;

        /// <summary>
        /// Writing this field directly bypasses ValueSetEvent.
        /// </summary>
        public decimal InnerValue;
    }
}
