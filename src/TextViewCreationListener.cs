/*
 * Adds a floating popup of editing commands over text selections in each document editor view. The
 * MEF-exported listener builds one presenter per created view. All presenters share one options
 * service and one events object; the events object goes into the view's property bag before the
 * presenter is built, so the presenter can read it back. Each presenter shows the popup after a
 * mouse-up or hover over the selection, places it beside the selection inside the viewport and
 * keeps a character counter current. It hides the popup when the selection empties, when the
 * control asks, or when an idle timer finds it faded. When the view closes, the presenter is
 * dropped from the manager's list and unhooks its handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Utilities;
using Microsoft.VisualStudio.Text.Operations;
using Microsoft.VisualStudio.TextManager.Interop;
using IServiceProvider = System.IServiceProvider;
using System.Windows;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Formatting;
using Microsoft.VisualStudio.Shell;
using SyvoRix.VS10X.Common;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using SyvoRix.VS10X.CodeMarker;
using SyvoRix.VS10X.MethodBlockMarker;

namespace SyvoRix.VS10X.SelectionPopup {
    /// <summary>
    /// Exported through MEF and applied only to views with the document role whose content type is
    /// "text" or derives from it, so each such editor view reaches TextViewCreated once.
    /// </summary>
    [Export(typeof(IWpfTextViewCreationListener))]
    [ContentType("text")]
    [TextViewRole(PredefinedTextViewRoles.Document)]
    internal sealed class TextViewCreationListener : IWpfTextViewCreationListener {
        /// <summary>
        /// Owns every live presenter; one instance serves all views this listener sees.
        /// </summary>
        PresentersManager _presentersManager;
        /// <summary>
        /// A single events object shared by every view; each view gets the same instance in its
        /// property bag, so one subscriber sees button events from all views.
        /// </summary>
        SelectionPopupEvents _selectionPopupEvents;

        /// <summary>
        /// Set by MEF composition after construction, so it is only valid inside TextViewCreated,
        /// not in the constructor.
        /// </summary>
        [Import]
        internal IEditorOperationsFactoryService EditorOperationsFactoryService { get; set; }

        /// <summary>
        /// Defines the adornment layer for the adornment. This layer is ordered
        /// after the caret layer in the Z-order
        /// </summary>
        [Export(typeof(AdornmentLayerDefinition))]
        [Name("CS10SelectionPopupAdornmentLayer")]
        [Order(After = PredefinedAdornmentLayers.Caret)]
        public AdornmentLayerDefinition SelectionPopupLayerDefinition;

        /// <summary>
        /// Created lazily from the first view's buffer and then reused for every later view.
        /// </summary>
        OptionsService _optionsService;

        /// <summary>
        /// Failures are logged, not thrown, so a broken part leaves the fields null; a null manager
        /// then makes TextViewCreated throw, and that is logged in turn.
        /// </summary>
        public TextViewCreationListener() {
            try {
                _presentersManager = new PresentersManager();
                _selectionPopupEvents = new SelectionPopupEvents();
            } catch (Exception x) {
                Xout.LogExc(x);
            }
        }

        #region IWpfTextViewCreationListener Members

        /// <summary>
        /// Order matters here: the events object must be stored in the view's properties before the
        /// presenter is created, because the presenter's constructor reads it from there.
        /// </summary>
        void IWpfTextViewCreationListener.TextViewCreated(IWpfTextView textView) {
            try {
                // Only the first call builds the adapter; later views keep that options service
                // even if they sit in another buffer.
                if (_optionsService == null) {
                    DteAdapter dteAdapter = new DteAdapter(textView.TextBuffer);
                    _optionsService = dteAdapter.OptionsService;
                }

                // Editor operations are bound to this one view, so each presenter acts only on its
                // own selection.
                IEditorOperations editorOperations = EditorOperationsFactoryService.GetEditorOperations(textView);

                // The key string must match the one the presenter looks up; if a value already
                // exists under this key it is kept and the shared instance is not stored.
                textView.Properties.GetOrCreateSingletonProperty("SelectionPopupEvents73", () => _selectionPopupEvents);

                // Hands the presenter its view, its operations and the shared options; the manager
                // keeps the presenter alive through its list.
                _presentersManager.Add(textView, editorOperations, _optionsService);
            } catch (Exception x) {
                Xout.LogExc(x);
            }
        }

        #endregion

        /// <summary>
        /// Holds strong references to presenters so that they and their handlers stay alive while
        /// their views are open.
        /// </summary>
        class PresentersManager {
            List<SelPopupPresenter> _presenters = new List<SelPopupPresenter>();

            public PresentersManager() {
            }

            /// <summary>
            /// An exception from the presenter's constructor is logged and nothing is added, so
            /// that view gets no popup.
            /// </summary>
            public void Add(IWpfTextView textView, IEditorOperations editorOperations, OptionsService optionsService) {
                try {
                    SelPopupPresenter presenter = new SelPopupPresenter(textView, editorOperations, optionsService);
                    // The Closed subscription is how the presenter leaves the list; without it
                    // closed views would stay referenced.
                    presenter.Closed += new EventHandler(_presenter_Closed);
                    _presenters.Add(presenter);
                } catch (Exception x) {
                    Xout.LogExc(x);
                }
            }

            /// <summary>
            /// Anything that is not a presenter is ignored; removing a presenter that is not in the
            /// list does nothing.
            /// </summary>
            void _presenter_Closed(object sender, EventArgs e) {
                try {
                    SelPopupPresenter presenter = sender as SelPopupPresenter;
                    if (presenter != null) {
                        _presenters.Remove(presenter);
                    }
                } catch (Exception x) {
                    Xout.LogExc(x);
                }
            }

            /// <summary>
            /// Drives the popup for one view. It shows, places, counts, hides and dispatches button
            /// clicks, and holds the single popup control that is replaced on each show.
            /// </summary>
            class SelPopupPresenter {
                IWpfTextView _textView;
                IEditorOperations _editorOperations;
                PopupUICtl _adornment;
                bool _adornmentVisible;
                /// <summary>
                /// Tag used both to add and to remove the popup in the layer, so hiding removes
                /// every adornment carrying it.
                /// </summary>
                string _adornmentTag = "CS10SelectionPopup";
                IAdornmentLayer _layer;
                OptionsService _optionsService;
                SelectionPopupEvents _spEvents;

                /// <summary>
                /// One-shot thread timer that polls the view's properties for the mouse processor
                /// until it appears.
                /// </summary>
                Timer _timerMouseProcessorFinder;
                TimerCallback _timerMouseProcessorFinderCallback;

                /// <summary>
                /// Runs on the creating dispatcher at idle priority, so ticks arrive on the UI
                /// thread and only when the UI is idle.
                /// </summary>
                DispatcherTimer _timerHidePopup;
                MouseProcessor _mouseProcessor;
                public event EventHandler Closed;

                /// <summary>
                /// Tri-state cache: -1 not yet checked, 1 the assembly was found, 0 it was not; it
                /// is checked once, on the first show.
                /// </summary>
                int _codesmartAvailable = -1;
                void OnClosed() {
                    if (Closed != null) {
                        Closed(this, new EventArgs());
                    }
                }

                /// <summary>
                /// Must run after the listener stores the events object in the view's properties;
                /// if it is missing, the find and auto-text buttons do nothing.
                /// </summary>
                public SelPopupPresenter(IWpfTextView textView, IEditorOperations editorOperations, OptionsService optionsService) {
                    _textView = textView;
                    _optionsService = optionsService;
                    _spEvents = null;
                    textView.Properties.TryGetProperty("SelectionPopupEvents73", out _spEvents);
                    if (_spEvents == null) {
                        Xout.LogInf("_spEvents is null!!! We won't have selection popup event capturing");
                    }
                    _editorOperations = editorOperations;

                    //Create the layer
                    _layer = _textView.GetAdornmentLayer("CS10SelectionPopupAdornmentLayer");

                    // View, layout, hover and selection handlers are attached at once; the
                    // mouse-up handler is attached later, once the processor is found.
                    _ConnectAllEvents();

                    // Interval of 3 seconds; it is stopped at once and only started when the popup
                    // is shown.
                    _timerHidePopup = new DispatcherTimer(new TimeSpan(0, 0, 0, 3, 0), DispatcherPriority.ApplicationIdle, _timerHidePopup_Tick, Dispatcher.CurrentDispatcher);
                    _timerHidePopup.Stop();

                    _timerMouseProcessorFinderCallback = new TimerCallback(_MouseProcessorFinderCallback);
                    // First attempt after 100 ms; Timeout.Infinite makes it fire once, and the
                    // callback re-arms it as needed.
                    _timerMouseProcessorFinder = new Timer(_timerMouseProcessorFinderCallback, null, 100, Timeout.Infinite);
                }

                /// <summary>
                /// Counts polling attempts; at 100 ms apart, 1000 attempts give the bound noted
                /// below.
                /// </summary>
                int mouseProcessorFinderCallback_InfiniteLoopPrevention = 0;

                ICodeMarkerAccessor _codeMarkerHighlighter;
                IMethodBlockMarkerAccessor _methodBlockHighlighter;

                /// <summary>
                /// Each call makes one attempt. It re-arms the timer for another 100 ms on failure
                /// and subscribes to left-button-up once on success, after which the timer is not
                /// re-armed.
                /// </summary>
                void _MouseProcessorFinderCallback(object data) {
                    try {
                        if (mouseProcessorFinderCallback_InfiniteLoopPrevention++ > 1000)  // Cca 1 minute 40 seconds total maximum time to search for the _mouseProcessor
                            return;   // Stop looking for mouse processor

                        try {
                            // Throws while the property is absent; the empty catch leaves the
                            // field null so the check below retries.
                            _mouseProcessor = _textView.Properties.GetProperty<MouseProcessor>(typeof(MouseProcessor));
                        } catch { } // This may fail at first, that's why we retry later
                        
                        // A found processor stops the polling because the timer is not changed
                        // again.
                        if (_mouseProcessor == null)
                            _timerMouseProcessorFinder.Change(100, Timeout.Infinite);
                        else
                            _mouseProcessor.LeftButtonUp += new EventHandler(_mouseProcessor_LeftButtonUp);
                        
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// Raises Closed first so the manager drops this presenter, then stops polling and
                /// detaches handlers.
                /// </summary>
                void _textView_Closed(object sender, EventArgs e) {
                    try {
                        OnClosed();
                        _timerMouseProcessorFinder.Dispose();
                        _DisconnectAllEvents();
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// Each handler added here has a matching removal in _DisconnectAllEvents.
                /// </summary>
                void _ConnectAllEvents() {
                    _textView.Closed += new EventHandler(_textView_Closed);
                    _textView.LayoutChanged += new EventHandler<TextViewLayoutChangedEventArgs>(_textView_LayoutChanged);
                    _textView.MouseHover += new EventHandler<MouseHoverEventArgs>(_textView_MouseHover);
                    _textView.Selection.SelectionChanged += new EventHandler(_textView_Selection_SelectionChanged);
                }

                /// <summary>
                /// Removal with new delegate instances works because delegates with the same target
                /// and method compare equal.
                /// </summary>
                void _DisconnectAllEvents() {
                    _textView.Closed -= new EventHandler(_textView_Closed);
                    _textView.LayoutChanged -= new EventHandler<TextViewLayoutChangedEventArgs>(_textView_LayoutChanged);
                    _textView.MouseHover -= new EventHandler<MouseHoverEventArgs>(_textView_MouseHover);
                    _textView.Selection.SelectionChanged -= new EventHandler(_textView_Selection_SelectionChanged);
                    if (_mouseProcessor != null) {
                        _mouseProcessor.LeftButtonUp -= new EventHandler(_mouseProcessor_LeftButtonUp);
                    }
                }

                /// <summary>
                /// Shows the popup when the pointer rests over the selection; the first selected
                /// span is tested only.
                /// </summary>
                void _textView_MouseHover(object sender, MouseHoverEventArgs e) {
                    try {
                        // With a processor known, a hover without recent movement is ignored, so a
                        // still pointer does not bring the popup back after it was hidden.
                        if (_mouseProcessor != null && !_mouseProcessor.RecentlyMoved) {
                            return;
                        }

                        // For example, a selection spanning positions 10 to 20 and a hover at 15
                        // shows the popup; a hover at 25 does not.
                        if (_textView.Selection.SelectedSpans[0].Contains(e.Position)) {
                            _ShowAdornment();
                        }
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }



                /// <summary>
                /// Shows the popup when a mouse release lands on a non-empty selection. Each
                /// selected span is checked, and the first hit ends the loop.
                /// </summary>
                void _mouseProcessor_LeftButtonUp(object sender, EventArgs e) {
                    try {
                        if (!_textView.Selection.IsEmpty) {
                            if (_mouseProcessor.LastPosition.HasValue) {
                                var selSpanCollection = _textView.Selection.SelectedSpans;
                                foreach (var selSpan in selSpanCollection) {
                                    // Marker geometry with a 5-unit padding widens each span's hit
                                    // area, so a release just beside the selected text still
                                    // counts.
                                    var spanGeometry = _textView.TextViewLines.GetLineMarkerGeometry(
                                                                                                    selSpan,
                                                                                                    true,
                                                                                                    new Thickness(5));
                                    // Compares the span's bounding rectangle with the last mouse
                                    // position the processor recorded; a hit shows the popup and
                                    // stops the loop.
                                    if (spanGeometry.Bounds.Contains(_mouseProcessor.LastPosition.Value)) {
                                        _ShowAdornment();
                                        break;
                                    }
                                }
                            }
                        }
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// Does nothing for an empty selection. Otherwise it removes any existing popup,
                /// builds a fresh control, anchors it to the first selected span and restarts the
                /// hide timer.
                /// </summary>
                void _ShowAdornment() {
                    if (!_textView.Selection.IsEmpty) {
                        // Clears the previous popup from the layer first, so only one popup
                        // carrying the tag exists.
                        _HideAdornment();

                        // Scans the loaded assemblies for a name prefix; the result decides how
                        // many rows the new control gets and the fallback height in
                        // _RepositionAdornment.
                        if (_codesmartAvailable == -1) {
                            Assembly codeSmart = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.StartsWith("SyvoRix.CodeSMART10.Connector"));
                            if (codeSmart != null) {
                                _codesmartAvailable = 1;
                                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(codeSmart.Location);
                                string productName = fileVersionInfo.ProductName;
                                bool result = productName.Equals("CodeSMART 10");
                            } else {
                                _codesmartAvailable = 0;
                            }
                        }

                        // Detaches the click and loaded handlers from the old control before the
                        // reference is replaced.
                        if (_adornment != null) {
                            try {
                                _adornment.SelectionPopupButtonClick -= _adornment_SelectionPopupButtonClick;
                                _adornment.Loaded -= _adornment_Loaded;
                                _adornment = null;
                            } catch { }
                        }
                        // A new control is created on every show, so its size is unknown until
                        // Loaded fires.
                        _adornment = new PopupUICtl(_codesmartAvailable == 1);
                        _adornment.SelectionPopupButtonClick += new EventHandler<PopupUICtl.SelectionPopupButtonClickEventArgs>(_adornment_SelectionPopupButtonClick);
                        _adornment.ShouldHide += new EventHandler(_adornment_ShouldHide);
                        _adornment.Loaded += _adornment_Loaded;
                        _adornmentVisible = true;
                        // Anchoring to the first selected span ties the popup to that text in the
                        // layer; its position on the canvas is set later in _RepositionAdornment.
                        _layer.AddAdornment(_textView.Selection.SelectedSpans[0], _adornmentTag, _adornment);

                        // Optional highlighter services are looked up each show until found, then
                        // cached; they may be registered on the view later than this presenter.
                        if (_codeMarkerHighlighter == null) {
                            _textView.Properties.TryGetProperty<ICodeMarkerAccessor>("YellowMarker82", out _codeMarkerHighlighter);
                        }

                        if (_methodBlockHighlighter == null) {
                            _textView.Properties.TryGetProperty<IMethodBlockMarkerAccessor>("MethodBlockHighlighter72", out _methodBlockHighlighter);
                        }

                        // Buttons for services that are missing are hidden, so their click cases
                        // below are normally unreachable when the service is null.
                        _adornment.SetOptionalServicesVisibility(_codeMarkerHighlighter != null, _methodBlockHighlighter != null);

                        // Starts the 3-second hide cycle from this show.
                        Support.RestartTimer(_timerHidePopup);
                    }
                }

                /// <summary>
                /// Positioning waits until Loaded, when ActualWidth and ActualHeight are known, and
                /// the counter is filled at the same time.
                /// </summary>
                void _adornment_Loaded(object sender, RoutedEventArgs e) {
                    try {
                        _RepositionAdornment();
                        _UpdateCharCounter();
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// Only scrolling, seen as a horizontal or vertical translation, moves the popup,
                /// and only while it is visible.
                /// </summary>
                void _textView_LayoutChanged(object sender, TextViewLayoutChangedEventArgs e) {
                    try {
                        if (e.HorizontalTranslation || e.VerticalTranslation) {
                            if (_adornment != null && _adornment.IsVisible) {
                                _RepositionAdornment();
                            }
                        }
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// A non-empty selection only refreshes the counter and does not show the popup; an
                /// empty one hides it.
                /// </summary>
                void _textView_Selection_SelectionChanged(object sender, EventArgs e) {
                    try {
                        if (!_textView.Selection.IsEmpty) {
                            _UpdateCharCounter();
                        } else {
                            if (_adornmentVisible) {
                                _HideAdornment();
                            }
                        }
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// Computes the canvas position from the selection's start and end character bounds
                /// and clamps it to the viewport. It returns early if either end lies on a line
                /// that is not formatted.
                /// </summary>
                void _RepositionAdornment() {
                    SnapshotPoint startPoint = _textView.Selection.Start.Position;
                    IWpfTextViewLine startTextViewLine = _textView.GetTextViewLineContainingBufferPosition(startPoint);
                    if (startTextViewLine == null) return;
                    TextBounds startCharBounds = startTextViewLine.GetCharacterBounds(startPoint);

                    SnapshotPoint endPoint = _textView.Selection.End.Position;
                    IWpfTextViewLine endTextViewLine = _textView.GetTextViewLineContainingBufferPosition(endPoint);
                    if (endTextViewLine == null) return;
                    TextBounds endCharBounds = endTextViewLine.GetCharacterBounds(endPoint);

                    // Before layout the size may be zero, so fallback sizes are used: height 62
                    // with the extra row, 32 without, and width 282.
                    double adornmentHeight = _adornment.ActualHeight;
                    if (adornmentHeight < 20) {
                        adornmentHeight = _codesmartAvailable == 1 ? 62 : 32;
                    }
                    var adornmentWidth = _adornment.ActualWidth;
                    if (adornmentWidth < 100) {
                        adornmentWidth = 282;
                    }

                    // A single-line selection, or one made backwards, puts the popup 7 units above
                    // the start line; otherwise it goes 7 units below the end line. For example,
                    // with start top 200 and height 32, the top is 200 - 32 - 7 = 161.
                    var verticallyReversedSelection = (startCharBounds.Top == endCharBounds.Top) || _textView.Selection.IsReversed;
                    double adornmentTop = verticallyReversedSelection ? startCharBounds.Top - adornmentHeight - 7 : endCharBounds.Top + endTextViewLine.Height + 7;
                    // Vertical clamp: with a viewport top of 180, a computed top of 161 becomes
                    // 180; a popup running past the bottom is moved up so its lower edge meets the
                    // viewport's lower edge.
                    if (adornmentTop < _textView.ViewportTop) {
                        adornmentTop = _textView.ViewportTop;
                    } else if (adornmentTop + adornmentHeight > _textView.ViewportTop + _textView.ViewportHeight) {
                        adornmentTop = _textView.ViewportTop + _textView.ViewportHeight - adornmentHeight;
                    }
                    // Horizontal placement
                    double adornmentLeft = (_textView.Selection.IsReversed ? startCharBounds.Left : endCharBounds.Left) - adornmentWidth / 2;
                    // The popup is centred on the caret-side end of the selection and then clamped
                    // horizontally. For example, an end at left 300 and width 282 give 300 - 141 =
                    // 159; with a viewport left of 200 it becomes 200.
                    if (adornmentLeft < _textView.ViewportLeft) {
                        adornmentLeft = _textView.ViewportLeft;
                    } else if (adornmentLeft + adornmentWidth > _textView.ViewportLeft + _textView.ViewportWidth) {
                        adornmentLeft = _textView.ViewportLeft + _textView.ViewportWidth - adornmentWidth;
                    }

                    // Adornment layers lay out their children as a canvas, so these attached
                    // properties set the popup's position.
                    Canvas.SetTop(_adornment, adornmentTop);
                    Canvas.SetLeft(_adornment, adornmentLeft);
                }

                /// <summary>
                /// Shows the length of the first selected span only, so a multi-span box selection
                /// reports one row's count.
                /// </summary>
                void _UpdateCharCounter() {
                    if (_adornment == null) {
                        return;
                    }
                    long iChars = 0;
                    try {
                        // If this throws, the counter shows 0.
                        iChars = _textView.Selection.SelectedSpans[0].Span.Length;
                    } catch {
                        //VisualStudio aborts here when select all with ctrl+a 
                    }
                    _adornment.SetLblCharsContent(iChars);
                }

                /// <summary>
                /// Does nothing if no popup was ever built. The control reference is kept, so the
                /// hide timer and counter can still reach it.
                /// </summary>
                void _HideAdornment() {
                    if (_adornment == null) {
                        return;
                    }

                    _adornmentVisible = false;
                    // Removes every adornment with this tag from the layer.
                    _layer.RemoveAdornmentsByTag(_adornmentTag);


                }

                /// <summary>
                /// Every 3 seconds it checks the popup's opacity; once it drops below 0.35 the
                /// timer stops and the popup is removed, and it stays hidden until the next show.
                /// </summary>
                void _timerHidePopup_Tick(object sender, EventArgs e) {
                    if (_adornment == null) {
                        return;
                    }
                    try {
                        if (_adornment.Opacity < 0.35) {
                            _timerHidePopup.Stop();
                            _HideAdornment();
                        }
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// The control raises this when it wants to close itself, and the popup is removed
                /// from the layer.
                /// </summary>
                void _adornment_ShouldHide(object sender, EventArgs e) {
                    try {
                        _HideAdornment();
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }

                /// <summary>
                /// Maps each popup button to an editor operation, a shared event or a highlighter
                /// call. Optional targets are checked for null, so a missing service makes its
                /// button do nothing.
                /// </summary>
                void _adornment_SelectionPopupButtonClick(object sender, PopupUICtl.SelectionPopupButtonClickEventArgs e) {
                    try {
                        switch (e.SelectionPopupButton) {
                            case PopupUICtl.SelectionPopupButtonEnum.Cut:
                                // Cut and Paste check the operations' own availability first; the
                                // other editing commands are called directly.
                                if (_editorOperations.CanCut) {
                                    _editorOperations.CutSelection();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.Copy:
                                _editorOperations.CopySelection();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.Paste:
                                if (_editorOperations.CanPaste) {
                                    _editorOperations.Paste();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.Delete:
                                _editorOperations.Delete();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.Unindent:
                                _editorOperations.Unindent();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.Indent:
                                _editorOperations.Indent();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.Capitalize:
                                _editorOperations.Capitalize();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.ToUppercase:
                                _editorOperations.MakeUppercase();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.ToLowercase:
                                _editorOperations.MakeLowercase();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.SpacesToTabsLeading:
                                _editorOperations.Tabify();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.SpacesToTabsAnywhere:
                                _editorOperations.ConvertSpacesToTabs();
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.AboutThisExtension:
                                MessageBox.Show("VS10x Selection Popup 1.1\nDeveloped by Jane Sample (SyvoRix) - www.sample-vendor.example", "VS10X Selection Popup", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.VisitUs:
                                Process.Start("http://www.sample-vendor.example");
                                break;
                            // The find and auto-text buttons only raise events on the shared
                            // events object; the handling happens in its subscribers.
                            case PopupUICtl.SelectionPopupButtonEnum.FindExtended:
                                if (_spEvents != null) {
                                    _spEvents.OnFindExtendedClicked();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.FindLocally:
                                if (_spEvents != null) {
                                    _spEvents.OnFindLocallyClicked();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.FindLocally2:
                                if (_spEvents != null) {
                                    _spEvents.OnFindLocally2Clicked();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.FindLocallySol:
                                if (_spEvents != null) {
                                    _spEvents.OnFindLocallySolClicked();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.FindRefs:
                                if (_spEvents != null) {
                                    _spEvents.OnFindRefsClicked();
                                }
                                break;
                            // Selection highlights pass one of four colours, or remove the mark,
                            // through the code-marker service found in the view's properties.
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightSelectionAddYellow:
                                if (_codeMarkerHighlighter != null) {
                                    _codeMarkerHighlighter.HighlightSelection(HighlightColor.Yellow);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightSelectionAddGreen:
                                if (_codeMarkerHighlighter != null) {
                                    _codeMarkerHighlighter.HighlightSelection(HighlightColor.Green);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightSelectionAddCyan:
                                if (_codeMarkerHighlighter != null) {
                                    _codeMarkerHighlighter.HighlightSelection(HighlightColor.Cyan);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightSelectionAddMagenta:
                                if (_codeMarkerHighlighter != null) {
                                    _codeMarkerHighlighter.HighlightSelection(HighlightColor.Magenta);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightSelectionRemove:
                                if (_codeMarkerHighlighter != null) {
                                    _codeMarkerHighlighter.UnhighlightSelection();
                                }
                                break;
                            // Method-body marks work the same way through the method-block
                            // service, acting on the current method rather than the selection.
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightMethodBodyAddYellow:
                                if (_methodBlockHighlighter != null) {
                                    _methodBlockHighlighter.MarkCurrentMethod(HighlightColor.Yellow);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightMethodBodyAddGreen:
                                if (_methodBlockHighlighter != null) {
                                    _methodBlockHighlighter.MarkCurrentMethod(HighlightColor.Green);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightMethodBodyAddCyan:
                                if (_methodBlockHighlighter != null) {
                                    _methodBlockHighlighter.MarkCurrentMethod(HighlightColor.Cyan);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightMethodBodyAddMagenta:
                                if (_methodBlockHighlighter != null) {
                                    _methodBlockHighlighter.MarkCurrentMethod(HighlightColor.Magenta);
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.HighlightMethodBodyRemove:
                                if (_methodBlockHighlighter != null) {
                                    _methodBlockHighlighter.UnmarkCurrentMethod();
                                }
                                break;
                            case PopupUICtl.SelectionPopupButtonEnum.AddAutoTextItem:
                                if (_spEvents != null) {
                                    _spEvents.OnAddAutoTextItemClicked();
                                }
                                break;
                        }
                    } catch (Exception x) {
                        Xout.LogExc(x);
                    }
                }
            }
        }
    }
}
