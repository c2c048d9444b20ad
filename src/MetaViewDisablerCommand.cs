/*
 * Hides every pooled range marker of the linked meta view and stops its upgrade icon drawing.
 */
using WelreNo;

public class MetaViewDisablerCommand : ShortcutCommand
{
	public MetaViewCommand metaView;

	public override void OnCommand()
	{
		foreach (UnityEngine.GameObject go in this.metaView.rangeFeedbackPool)
			go.SetActive(false);
		
		this.metaView.gui = false;
	}
}
