/*
 * Wraps a page's INavigation so that a plain push goes through the launchInDetail callback, while
 * pops, inserts, removals and modal pushes are forwarded unchanged. PushAsync returns an already
 * completed task right after the callback, so awaiting it does not wait for any page transition.
 * ModalStack and NavigationStack are read from the wrapped object, so a page shown through the
 * callback appears there only if the callback puts it there.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenviVia.Helpers
{
    /// <summary>
    /// The side menu's navigation: a pushed page is launched as the root page's detail; the rest
    /// goes to the root page's own navigation.
    /// </summary>
    public class NavigationService : INavigation
    {
        private readonly INavigation navigation;
        private readonly Action<Page, bool> launchInDetail;

        public NavigationService(INavigation navigation, Action<Page, bool> launchInDetail)
        {
            this.navigation = navigation;
            this.launchInDetail = launchInDetail;
        }

        /// <summary>
        /// Runs the action on the UI thread through Device.InvokeOnMainThreadAsync; the returned
        /// task completes once the action has run.
        /// </summary>
        public static Task BeginInvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);

        public IReadOnlyList<Page> ModalStack => navigation.ModalStack;
        public IReadOnlyList<Page> NavigationStack => navigation.NavigationStack;

        /// <summary>
        /// A push without an animated flag is animated.
        /// </summary>
        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            launchInDetail(page, animated);
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before) => navigation.InsertPageBefore(page, before);
        public void RemovePage(Page page) => navigation.RemovePage(page);
        public Task<Page> PopAsync() => navigation.PopAsync();
        public Task<Page> PopAsync(bool animated) => navigation.PopAsync(animated);
        public Task PopToRootAsync() => navigation.PopToRootAsync();
        public Task PopToRootAsync(bool animated) => navigation.PopToRootAsync(animated);
        public Task PushModalAsync(Page page) => navigation.PushModalAsync(page);
        public Task PushModalAsync(Page page, bool animated) => navigation.PushModalAsync(page, animated);
        public Task<Page> PopModalAsync() => navigation.PopModalAsync();
        public Task<Page> PopModalAsync(bool animated) => navigation.PopModalAsync(animated);
    }
}
