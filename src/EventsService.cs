/*
 * Relays button clicks from a selection popup in the editor to whoever subscribes to this service.
 * Initialize starts a one-shot timer. Each tick asks the text manager for the focused view and
 * looks up the popup's events object in that view's property bag. Until that object is found, the
 * tick reschedules itself one second later. Once found, the six source events are hooked to
 * private handlers, which raise this service's matching events and log any exception instead of
 * passing it back to the popup.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Threading;
using SyvoRix.VS10X.Common;

using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio;

namespace SyvoRix.VS10X.SelectionPopup
{
    [Guid("2D3A4318-8877-436D-9389-70D28EBF2B97")]
    public interface ISelectionPopupEventsService
    {

        event EventHandler FindExtendedClicked;
        event EventHandler FindLocallyClicked;
        event EventHandler FindLocally2Clicked;
        event EventHandler FindLocallySolClicked;
        event EventHandler FindRefsClicked;
        event EventHandler AddAutoTextItemClicked;

        void Initialize();
    }

    /// <summary>
    /// Empty interface whose only role is to carry a second Guid, separate from the interface's
    /// own.
    /// </summary>
    [Guid("4DC9C825-0F7D-422A-A2EB-A9F7877044B4")]
    public interface SID_SelectionPopupEventsService
    {
    }

    public class SelectionPopupEventsService : ISelectionPopupEventsService
    {
        public event EventHandler FindExtendedClicked;
        public event EventHandler FindLocallyClicked;
        public event EventHandler FindLocally2Clicked;
        public event EventHandler FindLocallySolClicked;
        public event EventHandler FindRefsClicked;
        public event EventHandler AddAutoTextItemClicked;        

        /// <summary>
        /// Filled from the active view's property bag during a tick. Once it is non-null, the retry
        /// loop ends and this is the object whose events get hooked.
        /// </summary>
        SelectionPopupEvents _selectionPopupEvents;
        /// <summary>
        /// Kept in a field so the timer stays referenced and the callback can reschedule it with
        /// Change.
        /// </summary>
        Timer _timer;
        TimerCallback _timerCallback;
        IVsTextManager _textManager;


        public SelectionPopupEventsService(IVsTextManager textManager)
        {
            // A null manager is only logged, not rejected. Every tick then logs and returns
            // without rescheduling, so no events are ever hooked.
            if (textManager == null)
                Xout.LogInf("SelectionPopupEventsService constructor - textManager is null");

            _textManager = textManager;
        }

        public void Initialize()
        {
            try
            {                
                _timerCallback = new TimerCallback(_timer_Tick);
                // A due time of 1000 ms with an infinite period makes the timer fire once; further
                // ticks come only from the explicit Change call in the callback, which runs on a
                // thread-pool thread.
                _timer = new Timer(_timerCallback, null, 1000, Timeout.Infinite);
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }

        private void _timer_Tick(object sender)
        {
            try
            {
                if (_textManager == null)
                {
                    Xout.LogInf("SelectionPopupEventsService._timer_Tick - _textManager is null");
                    return;
                }


                // A nonzero flag makes GetActiveView return a view only if it has focus. With no
                // focused editor, view stays null and the tick falls through to the retry.
                int mustHaveFocus = 1;
                IVsTextView view = null;
                // Any exception from the call is swallowed and leaves view null, which is handled
                // the same as having no active view.
                try {_textManager.GetActiveView(mustHaveFocus, null, out view);} catch {}
              
                if (view != null)
                {
                    ITextView textView = Support.GetWpfTextView(view);
                    if (textView != null)
                    {
                        SelectionPopupEvents ev = null;
                        // Yields an object only if one of exactly this type is stored under this
                        // key. Otherwise ev stays null and any value already in the field is kept.
                        textView.Properties.TryGetProperty<SelectionPopupEvents>("SelectionPopupEvents73", out ev);
                        if (ev != null)
                        {
                            this._selectionPopupEvents = ev;
                        }
                    }
                    else
                    {
                        Xout.LogInf("SelectionPopupEventsService._timer_Tick - textView is null");
                    }
                }

                // Example: Initialize runs at t=0 and the first tick comes at about 1 s with no
                // focused editor. The next tick comes at about 2 s, and so on until a focused view
                // carries the events object.
                if (_selectionPopupEvents == null)
                {
                    _timer.Change(1000, Timeout.Infinite);
                    return;
                }                

                // No Change call follows, so the timer stops after the first successful tick and
                // the handlers attach once per Initialize. Calling Initialize again would start a
                // new timer and attach a second set, raising each event twice per click.
                _selectionPopupEvents.FindExtendedClicked += _selectionPopupEvents_FindExtendedClicked;
                _selectionPopupEvents.FindLocallyClicked += _selectionPopupEvents_FindLocallyClicked;
                _selectionPopupEvents.FindLocally2Clicked += _selectionPopupEvents_FindLocally2Clicked;
                _selectionPopupEvents.FindLocallySolClicked += _selectionPopupEvents_FindLocallySolClicked;
                _selectionPopupEvents.FindRefsClicked += _selectionPopupEvents_FindRefsClicked;
                _selectionPopupEvents.AddAutoTextItemClicked += _selectionPopupEvents_AddAutoTextItemClicked;
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }

        /// <summary>
        /// Each private handler forwards one popup event and logs rather than rethrows, so a
        /// subscriber's exception never reaches the popup that raised the click.
        /// </summary>
        private void _selectionPopupEvents_FindRefsClicked(object sender, EventArgs e)
        {
            try
            {
                this.OnFindRefsClicked();
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }

        private void _selectionPopupEvents_AddAutoTextItemClicked(object sender, EventArgs e)
        {
            try
            {
                this.OnAddAutoTextItemClicked();
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }

        private void _selectionPopupEvents_FindLocallyClicked(object sender, EventArgs e)
        {
            try
            {
                this.OnFindLocallyClicked();
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }

        private void _selectionPopupEvents_FindLocally2Clicked(object sender, EventArgs e)
        {
            try
            {
                this.OnFindLocally2Clicked();
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }

        private void _selectionPopupEvents_FindLocallySolClicked(object sender, EventArgs e)
        {
            try
            {
                this.OnFindLocallySolClicked();
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }


        private void _selectionPopupEvents_FindExtendedClicked(object sender, EventArgs e)
        {
            try
            {
                this.OnFindExtendedClicked();
            }
            catch (Exception exc)
            {
                Xout.LogExc(exc);
            }
        }




        /// <summary>
        /// Copying the delegate to a local before the null check keeps a subscriber removed in
        /// between from causing a NullReferenceException. The sender becomes this service and a
        /// fresh EventArgs is passed.
        /// </summary>
        protected void OnFindExtendedClicked()
        {
            EventHandler handler = FindExtendedClicked;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        } 


        protected void OnFindLocallyClicked()
        {
            EventHandler handler = FindLocallyClicked;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void OnFindLocally2Clicked()
        {
            EventHandler handler = FindLocally2Clicked;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        } 

        protected void OnFindLocallySolClicked()
        {
            EventHandler handler = FindLocallySolClicked;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        } 

        protected void OnFindRefsClicked()
        {
            EventHandler handler = FindRefsClicked;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// With no subscribers, the click is dropped silently, as in the other raisers.
        /// </summary>
        protected void OnAddAutoTextItemClicked()
        {
            EventHandler handler = AddAutoTextItemClicked;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
