/*
 * Holds a setting as a string, together with its declared ValueType and a description. Any value
 * is turned into text with ToString at construction. Dirty becomes true only through the Value
 * setter, even when the same text is set again.
 */
namespace Zaltenor.Toys
{
    /// <summary>
    /// A property value kept as text; Dirty tells that it was set after creation.
    /// </summary>
    public class Property
    {
        public enum ValueType
        {
            String,
            Int,
        }

        private string _value;

        public Property(object value, string desc) : this(value, ValueType.String, desc)
        {
        }

        public Property(object value, ValueType type, string desc)
        {
            // A null value throws NullReferenceException here, because ToString is called on it.
            _value = value.ToString();
            Type = type;
            Description = desc;
        }

        public ValueType Type { get; private set; }

        public string Description { get; private set; }

        public bool Dirty { get; private set; }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Type is only recorded; the setter stores whatever string it is given.
                _value = value;
                Dirty = true;
            }
        }
    }
}
