/*
 * Declares an empty static constructor for one part of the partial ViewModelLocator class.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace FenviVia.ViewModel
{
    public partial class ViewModelLocator
    {
        static ViewModelLocator()
        {
            
        }
    }
}
