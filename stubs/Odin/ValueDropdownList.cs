// Stand-in for Odin Inspector's ValueDropdownList (Sirenix.OdinInspector; the package is not on this
// machine): the list of text / value pairs an inspector dropdown offers.
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    /// <summary>One entry of a value dropdown: the text shown and the value it stands for.</summary>
    public struct ValueDropdownItem<T>
    {
        public string Text;
        public T Value;

        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }

        public override string ToString()
        {
            return Text ?? (Value == null ? "" : Value.ToString());
        }
    }

    /// <summary>A list of dropdown entries.</summary>
    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        public void Add(string text, T value)
        {
            Add(new ValueDropdownItem<T>(text, value));
        }
    }
}
