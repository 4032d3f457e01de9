using Microsoft.VisualStudio.Text;

namespace SyvoRix.VS10X.Common
{
	/// <summary>
	/// Hands the options service to the presenters; TextViewCreated builds it from the first view's
	/// buffer.
	/// </summary>
	public class DteAdapter
	{
		public DteAdapter(ITextBuffer textBuffer)
		{
			this.OptionsService = new OptionsService();
		}

		public OptionsService OptionsService
		{
			get;
			private set;
		}
	}

	public class OptionsService
	{
	}
}
