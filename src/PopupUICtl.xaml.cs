/*
 * Builds the floating toolbar shown over an editor selection and turns its button presses and menu
 * picks into SelectionPopupButtonClick events that carry a SelectionPopupButtonEnum value. Toolbar
 * buttons go through _toolbarButton_Click, which maps each button name to a value, while the combo
 * box handlers map either the selected index or the clicked item's name. Whenever both events are
 * raised, ShouldHide is raised first. The two highlight launchers toggle small dropdown toolbars
 * placed on the canvas under their main button, and their colors follow dropdown visibility and
 * mouse hover. The constructor flag decides whether the second toolbar row is shown and sized, and
 * SetOptionalServicesVisibility is needed to reveal the highlight buttons at all.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyvoRix.VS10X.Common;


namespace SyvoRix.VS10X.SelectionPopup
{
	public partial class PopupUICtl : UserControl
	{
		/// <summary>
		/// Members take the default numbering in declaration order, so inserting or reordering
		/// entries changes the integer value of every member after that point.
		/// </summary>
		public enum SelectionPopupButtonEnum : int
		{
			Cut,
			Copy,
			Paste,
			Delete,
			Indent,
			Unindent,
			Capitalize,
			ToUppercase,
			ToLowercase,
			SpacesToTabsLeading,
			SpacesToTabsAnywhere,
			AboutThisExtension,
			VisitUs,
			FindExtended,
			FindLocally,
			FindLocally2,
			FindLocallySol,
			FindRefs,
			HighlightSelectionAddYellow,
			HighlightSelectionAddGreen,
			HighlightSelectionAddCyan,
			HighlightSelectionAddMagenta,
			HighlightSelectionRemove,
			HighlightMethodBodyAddYellow,
			HighlightMethodBodyAddGreen,
			HighlightMethodBodyAddCyan,
			HighlightMethodBodyAddMagenta,
			HighlightMethodBodyRemove,
			AddAutoTextItem,
		}
		

		/// <summary>
		/// Fixed at construction; it decides whether toolbarRow2 is shown and whether
		/// _LayoutContents sizes the canvas for one row or two.
		/// </summary>
		private bool _codesmartAvailable;


		public class SelectionPopupButtonClickEventArgs : EventArgs
		{
			public SelectionPopupButtonEnum SelectionPopupButton { get; set; }
			private SelectionPopupButtonClickEventArgs()
			{ }
			public SelectionPopupButtonClickEventArgs(SelectionPopupButtonEnum SelectionPopupButton)
			{
				this.SelectionPopupButton = SelectionPopupButton;
			}
		}
		/// <summary>
		/// Raised only when some action maps to an enum value; dropdown launcher presses never
		/// raise it.
		/// </summary>
		public event EventHandler<SelectionPopupButtonClickEventArgs> SelectionPopupButtonClick;
		void OnSelectionPopupButtonClick(SelectionPopupButtonEnum button)
		{
			if( SelectionPopupButtonClick != null )
				SelectionPopupButtonClick(this, new SelectionPopupButtonClickEventArgs(button));
		}

		/// <summary>
		/// Subscribers are told to close the popup; the handlers below raise this before
		/// SelectionPopupButtonClick, so the popup is asked to close before the action runs.
		/// </summary>
		public event EventHandler ShouldHide;
		void OnShouldHide()
		{
			if( ShouldHide != null )
				ShouldHide(this, new EventArgs());
		}

		
		/// <summary>
		/// The flag is stored before any layout runs, because _LayoutContents reads it when the
		/// canvas loads.
		/// </summary>
		public PopupUICtl( bool codesmartAvailable )
		{
			InitializeComponent();

			_codesmartAvailable = codesmartAvailable;

			// The highlight buttons start collapsed and are shown only once
			// SetOptionalServicesVisibility confirms the matching services can be loaded.
				// for dynamic DropdownLauncherButtons visibility... (set in .XAML by default)
			sepSelHighlight.Visibility =
			buttonSelHighlight.Visibility =
			buttonSelHighlightDropdown.Visibility =
			buttonMethodBodyHighlight.Visibility =
			buttonMethodBodyHighlightDropdown.Visibility = Visibility.Collapsed;

			// Only collapsed here; nothing in this class makes the second row visible again.
			if( _codesmartAvailable == false )
				toolbarRow2.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// This method only ever shows elements. Passing false leaves the buttons as the
		/// constructor set them, so a later call cannot hide buttons that an earlier call revealed.
		/// The shared separator appears if either flag is true.
		/// </summary>
		public void SetOptionalServicesVisibility( bool codeMarker, bool methodBlockMarker )
			// these 2 bools tell if SyvoRix.VS10X.CodeMarker.BlockHighlighter    &    this.methodBlockMarkerContextMenu are in the mef assembly and loadable
		{
			if( codeMarker )
			{
					// for dynamic DropdownLauncherButtons visibility... (set in .XAML by default)
				buttonSelHighlightDropdown.Visibility = buttonSelHighlight.Visibility = sepSelHighlight.Visibility = Visibility.Visible;
			}
			if( methodBlockMarker )
			{
					// for dynamic DropdownLauncherButtons visibility... (set in .XAML by default)
				buttonMethodBodyHighlightDropdown.Visibility = buttonMethodBodyHighlight.Visibility = sepSelHighlight.Visibility = Visibility.Visible;
			}
		}


		/// <summary>
		/// Shared Click handler for all toolbar buttons. It reads e.OriginalSource, so the button
		/// that was actually pressed is mapped even when the handler is attached higher up the
		/// element tree.
		/// </summary>
		void _toolbarButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Button button = e.OriginalSource as Button;
				if( null==button )
					return;

				// With no subscriber nothing happens at all, not even the dropdown toggling below.
				if( SelectionPopupButtonClick != null )
				{
					SelectionPopupButtonEnum? selectionPopupButton = null;

					switch( button.Name )
					{
						
						case "buttonPaste":					selectionPopupButton = SelectionPopupButtonEnum.Paste;  break;
						case "buttonCopy":					selectionPopupButton = SelectionPopupButtonEnum.Copy;  break;
						case "buttonCut":					selectionPopupButton = SelectionPopupButtonEnum.Cut;  break;
						case "buttonDelete":				selectionPopupButton = SelectionPopupButtonEnum.Delete;  break;

						case "buttonIndent":				selectionPopupButton = SelectionPopupButtonEnum.Indent;  break;
						case "buttonUnindent":				selectionPopupButton = SelectionPopupButtonEnum.Unindent;  break;

						case "buttonFindExtended":			selectionPopupButton = SelectionPopupButtonEnum.FindExtended;  break;
						case "buttonFindLocally":			selectionPopupButton = SelectionPopupButtonEnum.FindLocally;  break;
						case "buttonFindLocally2":			selectionPopupButton = SelectionPopupButtonEnum.FindLocally2;  break;
						case "buttonFindLocallySol":		selectionPopupButton = SelectionPopupButtonEnum.FindLocallySol;  break;
						case "buttonFindRefs":				selectionPopupButton = SelectionPopupButtonEnum.FindRefs;  break;

							// CodeSmart (Selection Popup) 1.2 minor update -- embedded color options under buttonSelHighlight drowdown ...
						case "buttonSelHighlight":			selectionPopupButton = SelectionPopupButtonEnum.HighlightSelectionAddYellow;		 break;
						// Closes the other dropdown first so that at most one is open, then
						// toggles this one. No enum value is set for this button.
						case "buttonSelHighlightDropdown":	_HideDropdown( toolbarMethodBodyHighlightDropdown );					_ShowDropdown( toolbarSelHighlightDropdown, buttonSelHighlight );  break;
						case "buttonSelHighlightAddYellow":	selectionPopupButton = SelectionPopupButtonEnum.HighlightSelectionAddYellow;		 break;
						case "buttonSelHighlightAddGreen":	selectionPopupButton = SelectionPopupButtonEnum.HighlightSelectionAddGreen;		 break;
						case "buttonSelHighlightAddCyan":	selectionPopupButton = SelectionPopupButtonEnum.HighlightSelectionAddCyan;		 break;
						case "buttonSelHighlightAddMagenta":selectionPopupButton = SelectionPopupButtonEnum.HighlightSelectionAddMagenta;		 break;
						case "buttonSelHighlightRemove":	selectionPopupButton = SelectionPopupButtonEnum.HighlightSelectionRemove;		 break;

						case "buttonMethodBodyHighlight":	selectionPopupButton = SelectionPopupButtonEnum.HighlightMethodBodyAddGreen;		 break; // default color for "main" only button...
						case "buttonMethodBodyHighlightDropdown":	_HideDropdown( toolbarSelHighlightDropdown );					_ShowDropdown( toolbarMethodBodyHighlightDropdown, buttonMethodBodyHighlight );  break;
						case "buttonMethodBodyHighlightAddYellow":	selectionPopupButton = SelectionPopupButtonEnum.HighlightMethodBodyAddYellow;	 break;
						case "buttonMethodBodyHighlightAddGreen":	selectionPopupButton = SelectionPopupButtonEnum.HighlightMethodBodyAddGreen;		 break;
						case "buttonMethodBodyHighlightAddCyan":	selectionPopupButton = SelectionPopupButtonEnum.HighlightMethodBodyAddCyan;		 break;
						case "buttonMethodBodyHighlightAddMagenta":	selectionPopupButton = SelectionPopupButtonEnum.HighlightMethodBodyAddMagenta;	 break;
						case "buttonMethodBodyHighlightRemove":		selectionPopupButton = SelectionPopupButtonEnum.HighlightMethodBodyRemove;		 break;

						case "buttonAddAutoTextItem":		selectionPopupButton = SelectionPopupButtonEnum.AddAutoTextItem;  break;
					}

					// The two launcher buttons keep the popup open so a color can be picked. Every
					// other button, including one whose name matches no case, closes both
					// dropdowns and raises ShouldHide.
					if( button.Name != "buttonSelHighlightDropdown"  &&  button.Name != "buttonMethodBodyHighlightDropdown" )
					{
						_HideAllDropdowns();
						OnShouldHide();
					}

					// Names that matched no case, and the launchers, leave the value null, so no
					// action event is raised.
					if( selectionPopupButton.HasValue )
						OnSelectionPopupButtonClick(selectionPopupButton.Value); // pass control to the several Close event handlers in CodeSmartPackage...
				}
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		/// <summary>
		/// Acts as a toggle: a visible dropdown is collapsed, a hidden one is positioned and shown.
		/// </summary>
		void _ShowDropdown( ToolBar dropdown, Button buttonMain )
		{
			if( Visibility.Visible == dropdown.Visibility )
			{
				dropdown.Visibility = Visibility.Collapsed;
			}
			else
			{
				// Gets the main button's top-left corner in this control's coordinates, so the
				// dropdown's left edge lines up with it.
				GeneralTransform transform = buttonMain.TransformToAncestor(this);
				Point point = transform.Transform(new Point(0, 0));

				// The border padding is subtracted, which places the dropdown in the canvas's
				// coordinates. For example, a button at (40, 2) with height 22 and padding of 4
				// gives Left 36 and Top 20, just under the button.
				Canvas.SetLeft(dropdown, point.X - border1.Padding.Left);
				Canvas.SetTop(dropdown, point.Y + buttonMain.ActualHeight - border1.Padding.Top);

				dropdown.Visibility = Visibility.Visible;
			}
		}

		void _HideDropdown( ToolBar dropdown )
		{
			dropdown.Visibility = Visibility.Collapsed;
		}

		void _HideAllDropdowns()
		{
			_HideDropdown( toolbarSelHighlightDropdown );
			_HideDropdown( toolbarMethodBodyHighlightDropdown );
		}

		/// <summary>
		/// Shows the count as plain decimal text, so 1234 displays as "1234".
		/// </summary>
		public void SetLblCharsContent( long chars )
		{
			try
			{
				lblChars.Content = chars.ToString();
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		void _ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if( null != SelectionPopupButtonClick )
				{
					SelectionPopupButtonEnum? button = null;

					// Indexes 3 and 6 have no case, so choosing them raises nothing.
					switch( cmbMore.SelectedIndex )
					{
						case 0:  button = SelectionPopupButtonEnum.Capitalize;  break;
						case 1:  button = SelectionPopupButtonEnum.ToUppercase;  break;
						case 2:  button = SelectionPopupButtonEnum.ToLowercase;  break;

						case 4:  button = SelectionPopupButtonEnum.SpacesToTabsLeading;  break;
						case 5:  button = SelectionPopupButtonEnum.SpacesToTabsAnywhere;  break;

						case 7:  button = SelectionPopupButtonEnum.AboutThisExtension;  break;
						case 8:  button = SelectionPopupButtonEnum.VisitUs;  break;
					}

					if( button.HasValue )
					{
						OnShouldHide();
						OnSelectionPopupButtonClick(button.Value); // pass control to the several Close event handlers in CodeSmartPackage...
					}
				}

				// Resetting the index inside this handler raises SelectionChanged once more. That
				// nested call sees index 3, maps nothing, and sets 3 again, which is no change and
				// so does not recurse further.
				cmbMore.SelectedIndex = 3;  // otherwise for some reason VS is rendering the combobox as WIDE as its longest item!!! (cool workaround, though...)
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		/// <summary>
		/// Sizes the canvas from measured toolbar sizes, so it only gives sensible results after
		/// layout has run, which is why it is called from the Loaded handler.
		/// </summary>
		void _LayoutContents()
		{
			// For example, a row height of 26 and a top border of 1 give a canvas height of 54
			// with two rows, or 27 with one.
			canvas1.Height = (toolbarRow1.ActualHeight + border1.BorderThickness.Top) * ( _codesmartAvailable ? 2 : 1);
			// The wider of the two rows sets the width, plus the left border counted for both
			// sides: rows of 300 and 250 with a border of 1 give 302. The collapsed row still
			// takes part in the comparison.
			border1.Width = Math.Max( toolbarRow1.ActualWidth, toolbarRow2.ActualWidth) + border1.BorderThickness.Left * 2;

			// The second row is stacked directly under the first, at the same 27 offset in the
			// example above.
			if( _codesmartAvailable )
				Canvas.SetTop(toolbarRow2, toolbarRow1.ActualHeight + border1.BorderThickness.Top );
		}

		void _canvas1_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				_LayoutContents();
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		void _popupCtl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				_SetDropdownLauncherColors( buttonSelHighlight, buttonSelHighlightDropdown, false, false);
				_SetDropdownLauncherColors( buttonMethodBodyHighlight, buttonMethodBodyHighlightDropdown, false, false);
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}
		

		/// <summary>
		/// Closes both dropdowns so the popup does not reopen with a dropdown still showing.
		/// </summary>
		void _popupCtl_Unloaded(object sender, RoutedEventArgs e)
		{
			try
			{
				_HideAllDropdowns();
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}
		

		private delegate void SetToolbarButtonToggle( Button button, bool on );

		/// <summary>
		/// The main button and its launcher always get the same look. When on, pressed picks the
		/// pressed brushes and otherwise the hover brushes; when off, both become transparent.
		/// </summary>
		void _SetDropdownLauncherColors( Button buttonMain, Button buttonDropdown, bool dropdownVisible, bool pressed = false )
		{
			SetToolbarButtonToggle SetButtonColor = ((button, on) =>
				{		
					// FindResource throws if the key cannot be found; every caller catches and
					// logs that.
					button.BorderBrush = (on) ? (Brush)this.FindResource(pressed ? "ToolBarButtonPressedBorder" : "ToolBarButtonHoverBorder") : Brushes.Transparent;
					button.Background =  (on) ? (Brush)this.FindResource(pressed ? "ToolBarButtonPressed" : "ToolBarButtonHover") : Brushes.Transparent;
				});

			SetButtonColor( buttonMain, dropdownVisible);
			SetButtonColor( buttonDropdown, dropdownVisible);
		}

		/// <summary>
		/// Opening the dropdown gives both launcher buttons the pressed look, and closing it clears
		/// them.
		/// </summary>
		void _toolbarSelHighlightDropdown_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				bool isHighlighted = ( System.Windows.Visibility.Visible == toolbarSelHighlightDropdown.Visibility );
				_SetDropdownLauncherColors( buttonSelHighlight, buttonSelHighlightDropdown, isHighlighted, true);
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		void _toolbarMethodBodyHighlightDropdown_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				bool isHighlighted = ( System.Windows.Visibility.Visible == toolbarMethodBodyHighlightDropdown.Visibility );
				_SetDropdownLauncherColors( buttonMethodBodyHighlight, buttonMethodBodyHighlightDropdown, isHighlighted, true);
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}
		
		/// <summary>
		/// Hover colors are applied only while the dropdown is collapsed, so hovering does not
		/// overwrite the pressed look of an open dropdown. The same rule holds for the three
		/// handlers below.
		/// </summary>
		void _buttonMethodBodyHighlight_MouseEnter(object sender, MouseEventArgs e)
		{
			try
			{
				if( System.Windows.Visibility.Collapsed == toolbarMethodBodyHighlightDropdown.Visibility )
					_SetDropdownLauncherColors( buttonMethodBodyHighlight, buttonMethodBodyHighlightDropdown, true, false);

			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		void _buttonMethodBodyHighlight_MouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				if( System.Windows.Visibility.Collapsed == toolbarMethodBodyHighlightDropdown.Visibility )
					_SetDropdownLauncherColors( buttonMethodBodyHighlight, buttonMethodBodyHighlightDropdown, false, false);
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}
		
		void _buttonSelHighlight_MouseEnter(object sender, MouseEventArgs e)
		{
			try
			{
				if( System.Windows.Visibility.Collapsed == toolbarSelHighlightDropdown.Visibility )
					_SetDropdownLauncherColors( buttonSelHighlight, buttonSelHighlightDropdown, true, false);
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		void _buttonSelHighlight_MouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				if( System.Windows.Visibility.Collapsed == toolbarSelHighlightDropdown.Visibility )
					_SetDropdownLauncherColors( buttonSelHighlight, buttonSelHighlightDropdown, false, false);
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		/// <summary>
		/// Maps a clicked menu item by its name instead of by its index, then resets the combo box
		/// in the same way as _ComboBox_SelectionChanged.
		/// </summary>
		void generalComboBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				DependencyObject source = e.OriginalSource as DependencyObject;
				// Walks up the visual tree from the clicked element until a ComboBoxItem is found.
				// If there is none, source ends as null.
				while( null != source && !source.GetType().ToString().Equals("System.Windows.Controls.ComboBoxItem") )
					source = VisualTreeHelper.GetParent(source);

				ComboBoxItem item = source as ComboBoxItem;

				if( SelectionPopupButtonClick != null )
				{
					SelectionPopupButtonEnum? button = null;
					string id = string.Empty;
					// When no ComboBoxItem was found, item is null and reading Name throws. The
					// empty catch swallows that, and the switch then finds no matching label, so
					// nothing is raised.
					try
					{ // escape right-clicks
						id = item.Name;
					}
					catch
					{
					}
					switch( id )
					{
						case "Capitalize":          button = SelectionPopupButtonEnum.Capitalize;  break;
						case "UCase":               button = SelectionPopupButtonEnum.ToUppercase;  break;
						case "LCase":               button = SelectionPopupButtonEnum.ToLowercase;  break;

						case "ToTabsL":             button = SelectionPopupButtonEnum.SpacesToTabsLeading;  break;
						case "ToTabsA":             button = SelectionPopupButtonEnum.SpacesToTabsAnywhere;  break;

						case "About":               button = SelectionPopupButtonEnum.AboutThisExtension;  break;
						case "Web":                 button = SelectionPopupButtonEnum.VisitUs;  break;
					}

					if( button.HasValue )
					{
						OnShouldHide();
						OnSelectionPopupButtonClick(button.Value); // pass control to the several Close event handlers in CodeSmartPackage...
					}
				}

				cmbMore.SelectedIndex = 3;  // otherwise for some reason VS is rendering the combobox as WIDE as its longest item!!! (cool workaround, though...)
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		/// <summary>
		/// Marks presses over a ComboBoxItem as handled, so the item's own mouse handling does not
		/// run for that press. The next handler does the same for the release.
		/// </summary>
		void generalComboBoxItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				DependencyObject source = e.OriginalSource as DependencyObject;
				while( null != source && !source.GetType().ToString().Equals("System.Windows.Controls.ComboBoxItem") )
					source = VisualTreeHelper.GetParent(source);

				ComboBoxItem item = source as ComboBoxItem;
				if( null != item )
					e.Handled = true;
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		void generalComboBoxItem_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				DependencyObject source = e.OriginalSource as DependencyObject;
				while( null != source && !source.GetType().ToString().Equals("System.Windows.Controls.ComboBoxItem") )
					source = VisualTreeHelper.GetParent(source);

				ComboBoxItem item = source as ComboBoxItem;
				if( null != item )
					e.Handled = true;
			}
			catch( Exception ex )
			{
				Xout.LogExc(ex);
			}
		}

		/// <summary>
		/// Marks every mouse move as handled, so the move stops here and goes no further along its
		/// route.
		/// </summary>
		void adornment_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			e.Handled = true; // added all controls individually due to Resize adorner behavior...
		}
	}
}
