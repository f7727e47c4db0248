// Stand-in of the Java.Lang types of Mono.Android that the widget app calls.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Wraps a value handed across, as a boxed Java object does.
    /// </summary>
    public class Object
    {
        public Object()
        {
        }

        private Object(object value)
        {
            _value = value;
        }

        private readonly object _value;

        public override string ToString()
        {
            return _value?.ToString() ?? base.ToString();
        }

        public static implicit operator Object(string value) => new Object(value);

        public static implicit operator Object(bool value) => new Object(value);

        public static explicit operator string(Object value) => (string) value._value;

        public static explicit operator bool(Object value) => (bool) value._value;
    }

    public class Class : Object
    {
        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public static Class FromType(Type type) => new Class(type);
    }
}
