// Part of the phone stand-in (stubs/Device): the text commands a person types, one a line.
using System;
using System.Globalization;

namespace HeadlessPhone
{
    public sealed partial class Phone
    {
        public const string Help =
@"órdenes: tap N|texto · type N|texto lo-que-escribes · pick N|texto opción (fecha yyyy-MM-dd) · toggle N · slide N valor
         row N|texto · row LISTA FILA · tab N|nombre · menu N acción · refresh N · back · answer botón
         scan texto · photo [ruta] · file ruta · push clave=valor;clave=valor · notification N · screen · quit
(N es el número del elemento en la pantalla; un texto con espacios va entre comillas)";

        /// <summary>Runs one command line and returns the screen after it (or the error / help text).</summary>
        public string Run(string line)
        {
            var (verb, rest) = Next(line ?? "");
            var (target, text) = Next(rest);
            text = Unquote(text);
            try
            {
                switch (verb.ToLowerInvariant())
                {
                    case "": case "screen": break;
                    case "tap": Tap(Unquote(rest)); break;
                    case "type": Type(target, text); break;
                    case "pick": Pick(target, text); break;
                    case "toggle": Toggle(Unquote(rest)); break;
                    case "slide": Slide(target, double.Parse(text, CultureInfo.InvariantCulture)); break;
                    case "row" when int.TryParse(target, out int list) && int.TryParse(text, out int row): Row(list, row); break;
                    case "row": Row(Unquote(rest)); break;
                    case "tab": TabTo(Unquote(rest)); break;
                    case "menu": Menu(target, text); break;
                    case "refresh": Refresh(Unquote(rest)); break;
                    case "back": Back(); break;
                    case "answer": Answer(Unquote(rest)); break;
                    case "scan": case "photo": case "file": case "push": case "notification": Hook(verb, Unquote(rest)); break;
                    default: return Help;
                }
            }
            catch (AppErrorException) { }   // already said as [error]
            catch (Exception e)
            {
                return "?? " + e.Message;
            }
            return Screen;
        }

        static (string Head, string Tail) Next(string s)
        {
            s = s.Trim();
            if (s.StartsWith("\""))
            {
                int end = s.IndexOf('"', 1);
                return end < 0 ? (s.Substring(1), "") : (s.Substring(1, end - 1), s.Substring(end + 1).Trim());
            }
            int space = s.IndexOf(' ');
            return space < 0 ? (s, "") : (s.Substring(0, space), s.Substring(space + 1).Trim());
        }

        static string Unquote(string s) =>
            s.Length >= 2 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;
    }
}
