/*
 * Tracks mouse activity over one text view's visual, with all coordinates taken relative to that
 * visual. It records where the left button was last pressed or released and when the pointer last
 * really moved. It raises LeftButtonUp after each release. Instances come only from Create.
 */
using Microsoft.VisualStudio.Text.Editor;
using System;
using System.Windows;
using System.Windows.Input;

namespace SyvoRix.VS10X.SelectionPopup
{
	internal class MouseProcessor : MouseProcessorBase
	{
		private DateTime _lastMove = DateTime.Now;

		private Point? _lastMouseMovePos = null;

		public event EventHandler LeftButtonUp;

		private FrameworkElement _textViewVisual;

		public Point? LastPosition
		{
			get;
			set;
		}

		private void OnLeftButtonUp()
		{
			EventHandler leftButtonUp = this.LeftButtonUp;
			if (leftButtonUp != null)
			{
				leftButtonUp(this, new EventArgs());
			}
		}

		private MouseProcessor(FrameworkElement textViewVisual)
		{
			this._textViewVisual = textViewVisual;
			this.LastPosition = null;
		}

		public static MouseProcessor Create(FrameworkElement textViewVisual)
		{
			return new MouseProcessor(textViewVisual);
		}

		public override void PostprocessMouseMove(MouseEventArgs e)
		{
			// The first move only stores the position and leaves the timer alone. Later moves
			// reset _lastMove only when the point differs, so repeated events at the same spot
			// don't count as motion.
			if (this._lastMouseMovePos.HasValue)
			{
				Point position = e.GetPosition(this._textViewVisual);
				if (position.X != this._lastMouseMovePos.Value.X || position.Y != this._lastMouseMovePos.Value.Y)
				{
					this._lastMouseMovePos = position;
					this._lastMove = DateTime.Now;
				}
			}
			else
			{
				this._lastMouseMovePos = e.GetPosition(this._textViewVisual);
			}
			base.PostprocessMouseMove(e);
		}

		public bool RecentlyMoved
		{
			get
			{
				TimeSpan timeSpan = new TimeSpan(DateTime.Now.Ticks - this._lastMove.Ticks);
				// A move 300 ms ago gives true, and one 600 ms ago gives false.
				return timeSpan.TotalMilliseconds < 500.0;
			}
		}

		public override void PostprocessMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			try
			{
				this.LastPosition = e.GetPosition(this._textViewVisual);
			}
			catch
			{
			}
			base.PostprocessMouseLeftButtonDown(e);
		}

		public override void PostprocessMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			try
			{
				this.LastPosition = e.GetPosition(this._textViewVisual);
			}
			catch
			{
			}
			// LastPosition is set before the event fires, so handlers can read the release point.
			this.OnLeftButtonUp();
			base.PostprocessMouseLeftButtonUp(e);
		}
	}
}
