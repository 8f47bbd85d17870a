/*
 * Stores TipModel items keyed by their Title, so callers can read, replace, add or remove one by
 * title and enumerate the stored items.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALMEZA.UI.ViewModel
{
    public class BarModel : IEnumerable<TipModel>
    {
        public TipModel this[string index]
        {
            get => _models[index];
            // Adds or overwrites under the given key without checking that it equals value.Title.
            set => _models[index] = value;
        }
        public int Count => _models.Count;

        public BarModel()
        {
        }

        public BarModel(IEnumerable<TipModel> bindModels)
        {
            foreach (var m in bindModels)
            {
                // Dictionary.Add throws on a repeated or null title, so such input aborts
                // construction.
                _models.Add(m.Title, m);
            }
        }

        private readonly Dictionary<string, TipModel> _models = new Dictionary<string, TipModel>();

        public void Add(TipModel model) => _models.Add(model.Title, model);
        public bool Remove(string title) => _models.Remove(title);
        public IEnumerator<TipModel> GetEnumerator() => _models.Select(m => m.Value).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
