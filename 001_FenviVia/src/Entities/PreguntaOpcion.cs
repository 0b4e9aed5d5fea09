using Xamarin.Forms;

namespace FenviVia.Entities
{
    public class PreguntaOpcion : GalaSoft.MvvmLight.ObservableObject
    {
        bool _selected;

        public long IdPreguntaOpcion { get; set; }
        public long IdPregunta { get; set; }
        public string Nombre { get; set; }
        // The page clears the other options of a single-choice question, and the extra text box
        // opens with the option: both follow this value on screen.
        public bool Selected { get => _selected; set { _selected = value; RaisePropertyChanged(nameof(Selected)); RaisePropertyChanged(nameof(ShowTextBox)); } }
        public bool TextoExtra { get; set; }
        public string TextoExtraString { get; set; }
        public bool IsNumericExtra { get; set; }
        public bool IsConsulta { get; set; }
        public bool ShowTextBox => TextoExtra && Selected;
        public Keyboard TextBoxKeyboard => IsNumericExtra ? Keyboard.Numeric : Keyboard.Text;
    }
}
