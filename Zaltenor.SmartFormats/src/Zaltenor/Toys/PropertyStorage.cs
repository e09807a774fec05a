namespace Zaltenor.Toys
{
    using System.Collections.Generic;

    /// <summary>
    /// Named properties of a converter. Asking for a name that is not there adds an empty property
    /// under it, so the answer is never null and setting its value takes effect.
    /// </summary>
    public class PropertyStorage
    {
        private Dictionary<string, Property> _items = new Dictionary<string, Property>();

        public Property this[string name]
        {
            get
            {
                Property prop;
                if (!_items.TryGetValue(name, out prop))
                {
                    prop = new Property("", "");
                    _items[name] = prop;
                }

                return prop;
            }
        }

        public void Add(string name, Property property)
        {
            _items[name] = property;
        }

        public string GetPropertyValue(string name)
        {
            return this[name].Value;
        }
    }
}
