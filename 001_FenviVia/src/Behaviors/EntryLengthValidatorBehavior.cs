/*
 * Attached to an Entry, this behavior hooks TextChanged on attach and unhooks it on detach, and it
 * shortens any text longer than MaxLength by dropping the last character.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace FenviVia.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaxLength { get; set; }
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.TextChanged -= OnEntryTextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;

            // Writing Text raises TextChanged again, so trimming repeats one character per pass:
            // with MaxLength 3, pasted "abcde" becomes "abcd" and then "abc".
            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                string cadena = entry.Text;
                cadena = cadena.Remove(cadena.Length - 1); // remove last char
                entry.Text = cadena;
            }
        }
    }
}
