/*
 * Modal dialog for setting how many days each season lasts. The constructor loads the layout,
 * limits the slider to 8–64 in steps of 8 and starts it at the current Cycle. Update shows the
 * chosen value and, on OK, stores it, closes the dialog and calls the handler.
 */
using System.Xml.Linq;
using Engine;

namespace Game
{
	public class SeasonEditDialog : Dialog
	{
		public SubsystemSeasonBehavior m_subsystemSeasonBehavior;

		public ButtonWidget m_okButton;

		public SliderWidget m_seasonSlider;

		public System.Action<MessageDialogButton> m_handler;

		public SeasonEditDialog(SubsystemSeasonBehavior subsystemSeasonBehavior, System.Action<MessageDialogButton> handler)
		{
			m_handler = handler;
			m_subsystemSeasonBehavior = subsystemSeasonBehavior;
			XElement node = ContentManager.Get<XElement>("Dialogs/SeasonEditDialog");
			LoadContents(this, node);
			m_okButton = Children.Find<ButtonWidget>("OkButton", true);
			m_seasonSlider = Children.Find<SliderWidget>("SeasonSlider", true);
            m_seasonSlider.MinValue = 8f;
            m_seasonSlider.MaxValue = 64f;
            m_seasonSlider.Granularity = 8f;
			m_seasonSlider.Value = subsystemSeasonBehavior.Cycle;
		}

		public override void Update()
		{
			// Clamping again here keeps whatever is written to Cycle between 8 and 64, whatever
			// the slider reports.
			int value = MathUtils.Clamp((int)m_seasonSlider.Value, 8, 64);
			m_seasonSlider.Text = value.ToString();
			if (m_okButton.IsClicked)
			{
				m_subsystemSeasonBehavior.Cycle = value;
				DialogsManager.HideDialog(this);
				if (m_handler != null)
				{
					m_handler(MessageDialogButton.Button1);
				}
			}
		}
	}
}
