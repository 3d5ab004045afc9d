/*
 * Steps through a series designation with Next, while HatGattung and HatKennbuchstabe search the
 * whole string for a letter regardless of read position.
 */
using System.Linq;

namespace UICWagennummerLib.InternalUtils
{
   internal class GattungsLeser
   {
      private readonly string _value;
      private int _pos = -1;

      public GattungsLeser(string gattung)
      {
         _value = gattung ?? string.Empty;
      }

      public bool HatGattung(char gattung)
      {
         return _value.Contains(gattung);
      }

      public bool HatKennbuchstabe(char kennbuchstabe)
      {
         return _value.Contains(kennbuchstabe);
      }

      public char Next()
      {
         if (_pos + 1 < _value.Length)
         {
            _pos++;
            return _value[_pos];
         }
         // Once exhausted, every call returns '\0' until Reset.
         return '\0';
      }

      public void Reset()
      {
         _pos = -1;
      }
   }
}
