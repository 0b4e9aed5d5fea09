/*
 * A Xamarin.Forms page that lists one chart entry's items through SeguimientoViewModel and, when
 * an item is tapped, opens the editor page for that item's type. Each branch reads the item's JSON
 * setup and fills in any saved answer. It then pushes the editor with the item id and the view
 * model's ReadOnly flag and listens for that editor's save message. On a true result it pops the
 * editor and calls _vm.Buscar to reload the list. The view model is created once in the
 * constructor and is also the binding context.
 */
using System;
using System.Linq;
using FenviVia.Entities;
using FenviVia.Entities.ChartItems;
using FenviVia.ViewModel;
using FenviVia.Views.ChartItems;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenviVia.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SeguimientoPage : ContentPage
	{
		/// <summary>
		/// Shared by the constructor and the tap handler, which reads ReadOnly from it and calls
		/// Buscar on it after each save.
		/// </summary>
		private SeguimientoViewModel _vm;
		public SeguimientoPage(long idChartEntry, bool readOnly = false, long idUser = 0)
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			// The page takes readOnly before idUser, but the view model takes idUser before
			// readOnly; keep the two orders apart when changing either signature.
			_vm = new SeguimientoViewModel(idChartEntry, idUser, readOnly);
			BindingContext = _vm;
		}

		/// <summary>
		/// Each item type is chosen by IdChartItem, one of ChartItemsIds; any other id is ignored.
		/// ValorConfiguracion holds the item's JSON setup and Valor the saved answer.
		/// </summary>
		private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item is ChartEntryItem item)
			{
				switch (item.IdChartItem)
				{
					case (int)ChartItemsIds.Nota:
						var nota = JsonConvert.DeserializeObject<NotaGet>(item.ValorConfiguracion);
						// Unlike the other branches, this one does not check Contestado; any
						// non-empty Valor replaces the configured default text.
						if (!string.IsNullOrEmpty(item.Valor))
						{
							var r = JsonConvert.DeserializeObject<NotaPost>(item.Valor);
							nota.DefaultText = r.Text;
						}
						Navigation.PushAsync(new NotaPage(nota, item.IdChartEntryItem, _vm.ReadOnly));
						// The handler is keyed on this page; any earlier one is removed before
						// subscribing and it removes itself on a true result, so each tap holds
						// at most one live subscription per message name and a later tap does
						// not stack handlers.
						Xamarin.Forms.MessagingCenter.Unsubscribe<NotaPage, bool>(this, "NotaGuardada");
						Xamarin.Forms.MessagingCenter.Subscribe<NotaPage, bool>(this, "NotaGuardada", (model, b) =>
						{
							// A false result leaves the editor open and keeps the handler in
							// place, so a later true result is still handled.
							if (b)
							{
								Xamarin.Forms.MessagingCenter.Unsubscribe<NotaPage, bool>(this, "NotaGuardada");
								Navigation.PopAsync();
								// Reloads the entry after the pop so the list shows the new
								// answer.
								_vm.Buscar();
							}
						});
						break;
					case (int)ChartItemsIds.Checkbox:
						var checkboxGet = JsonConvert.DeserializeObject<CheckboxGet>(item.ValorConfiguracion);
						// An unanswered item, or one with an empty Valor, opens with the options
						// as configured.
						if (item.Contestado)
						{
							if (!string.IsNullOrEmpty(item.Valor))
							{
								var checkboxPost = JsonConvert.DeserializeObject<CheckboxPost>(item.Valor);
								// Each saved option with a matching Id is marked selected and gets
								// its note. For example, with configured ids 1, 2 and 3 and a
								// saved list of {Id 2, Nota "x"} and {Id 9}, option 2 is selected
								// with text "x", Id 9 is skipped, and options 1 and 3 keep their
								// configured state.
								foreach (var checkboxItemPost in checkboxPost.Lista)
								{
									var checkboxItem = checkboxGet.Lista.FirstOrDefault(x => x.Id == checkboxItemPost.Id);
									if (checkboxItem != null)
									{
										checkboxItem.Selected = true;
										checkboxItem.InputText = checkboxItemPost.Nota;
									}
								}
							}
						}
						Navigation.PushAsync(new CheckBoxPage(checkboxGet, item.IdChartEntryItem, _vm.ReadOnly));
						Xamarin.Forms.MessagingCenter.Unsubscribe<CheckBoxPage, bool>(this, "CheckboxGuardado");
						Xamarin.Forms.MessagingCenter.Subscribe<CheckBoxPage, bool>(this, "CheckboxGuardado", (page, b) =>
						{
							if (b)
							{
								Xamarin.Forms.MessagingCenter.Unsubscribe<CheckBoxPage, bool>(this, "CheckboxGuardado");
								Navigation.PopAsync();
								_vm.Buscar();
							}
						});
						break;
					case (int)ChartItemsIds.Dropdown:
						var dropdownGet = JsonConvert.DeserializeObject<DropdownGet>(item.ValorConfiguracion);
						DropdownItemGet dropdownItemGet = null;
						if (item.Contestado)
						{
							if (!string.IsNullOrEmpty(item.Valor))
							{
								var respuesta = JsonConvert.DeserializeObject<DropdownPost>(item.Valor);
								// This stays null when the saved Id is not in the configured list,
								// so DropdownPage then gets no preselected option.
								dropdownItemGet = dropdownGet.Lista.FirstOrDefault(x => x.Id == respuesta.Id);
							}
						}
						Navigation.PushAsync(new DropdownPage(dropdownGet, item.IdChartEntryItem, _vm.ReadOnly,
							dropdownItemGet));
						Xamarin.Forms.MessagingCenter.Unsubscribe<DropdownPage, bool>(this, "DropdownGuardado");
						Xamarin.Forms.MessagingCenter.Subscribe<DropdownPage, bool>(this, "DropdownGuardado", (page, b) =>
						{
							if (b)
							{
								Xamarin.Forms.MessagingCenter.Unsubscribe<DropdownPage, bool>(this, "DropdownGuardado");
								Navigation.PopAsync();
								_vm.Buscar();
							}
						});
						break;
					case (int)ChartItemsIds.Archivos:
						var archivosGet = JsonConvert.DeserializeObject<ArchivosGet>(item.ValorConfiguracion);
						// This stays null when there is no answer; otherwise it holds the saved
						// Url that ArchivosPage receives.
						string valorArchivosGet = null;
						if (item.Contestado)
						{
							if (!string.IsNullOrEmpty(item.Valor))
							{
								var r = JsonConvert.DeserializeObject<ArchivosPost>(item.Valor);
								valorArchivosGet = r.Url;
							}
						}
						Navigation.PushAsync(new ArchivosPage(archivosGet, item.IdChartEntryItem, valorArchivosGet, _vm.ReadOnly));
						Xamarin.Forms.MessagingCenter.Unsubscribe<ArchivosPage, bool>(this, "ArchivoGuardado");
						Xamarin.Forms.MessagingCenter.Subscribe<ArchivosPage, bool>(this, "ArchivoGuardado", (page, b) =>
						{
							if (b)
							{
								Xamarin.Forms.MessagingCenter.Unsubscribe<ArchivosPage, bool>(this, "ArchivoGuardado");
								Navigation.PopAsync();
								_vm.Buscar();
							}
						});
						break;
					case (int)ChartItemsIds.Range:
						var rangeGet = JsonConvert.DeserializeObject<RangeGet>(item.ValorConfiguracion);
						if (item.Contestado)
						{
							if (!string.IsNullOrEmpty(item.Valor))
							{
								var prl = JsonConvert.DeserializeObject<RangePost>(item.Valor);
								// The saved Id becomes the range's starting value, replacing the
								// configured Default.
								rangeGet.Default = prl.Id;
							}
						}
						Navigation.PushAsync(new RangePage(rangeGet, item.IdChartEntryItem, _vm.ReadOnly));
						Xamarin.Forms.MessagingCenter.Unsubscribe<RangePage, bool>(this, "RangoGuardado");
						Xamarin.Forms.MessagingCenter.Subscribe<RangePage, bool>(this, "RangoGuardado", (page, b) =>
						{
							if (b)
							{
								Xamarin.Forms.MessagingCenter.Unsubscribe<RangePage, bool>(this, "RangoGuardado");
								Navigation.PopAsync();
								_vm.Buscar();
							}
						});
						break;
				}

			}
		}
	}
}
