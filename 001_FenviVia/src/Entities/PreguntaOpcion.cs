using Xamarin.Forms;

namespace FenviVia.Entities
{
    public class PreguntaOpcion
    {
        public long IdPreguntaOpcion { get; set; }
        public long IdPregunta { get; set; }
        public string Nombre { get; set; }
        public bool Selected { get; set; }
        public bool TextoExtra { get; set; }
        public string TextoExtraString { get; set; }
        public bool IsNumericExtra { get; set; }
        public bool IsConsulta { get; set; }
        public bool ShowTextBox => TextoExtra && Selected;
        public Keyboard TextBoxKeyboard => IsNumericExtra ? Keyboard.Numeric : Keyboard.Text;
    }
}
