/*
 * Holds one treatment entry with its amounts, diagnosis fields and an optional area. Only
 * MedicoOtro and Dolor raise PropertyChanged when set. Every other property, including Area,
 * changes without notice.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenviVia.Entities
{
    public class Tratamiento : INotifyPropertyChanged
    {
		public long IdTratamiento { get; set; }
		public long IdAreaTratamiento { get; set; }
		public int Lidoca1Bicarb { get; set; }
		public int Dextrose5 { get; set; }
		public int Dextrose15 { get; set; }
		public int Dextrose25 { get; set; }
		public int Prp { get; set; }
		public int IdDiagnostico { get; set; }
		public string Observaciones { get; set; }
		public string Diagnostico { get; set; }
		public int NivelElegible { get; set; }
		public bool BloqueNervio { get; set; }
		/// <summary>
		/// Nullable, so a missing doctor id is kept distinct from 0.
		/// </summary>
		public long? IdMedico { get; set; }

		private string _medicoOtro;
		public string MedicoOtro 
		{
			get { return _medicoOtro; }
			set 
			{
				_medicoOtro = value;
				OnPropertyChanged();
			}
		}

		private int _dolor;
		/// <summary>
		/// No range is enforced. Any int is stored and announced through PropertyChanged.
		/// </summary>
		public int Dolor 
		{ 
			get { return _dolor; }
			set 
			{
				_dolor = value;
				OnPropertyChanged();
			}
		}
		public TratamientoArea Area { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
