/*
 * Draws five order buttons for the selection and the tooltip of the hovered one. Move, attack and
 * patrol push a SelectionOrderContext onto the GUI manager's input contexts, so the target is
 * picked afterwards. Stop and hold issue their order at once to every unit of the first selection
 * group. Each button steps by the placer's loop offsets, except hold, which drops one button
 * height plus spacing below stop.
 */
using UnityEngine;

using WelreNo;

public class GUISelectionCommands : GUIComponent
{
	public GUIPlacer		position;

	public string			move;
	public string			attack;
	public string			patrol;
	public string			stop;
	public string			hold;

	public GUISkin			skin;
	public Rect				tooltipPosition;

	GameManager				gmMng;
	GUIManager				GUIMng;

	Rect					rect;
	GUIContent				content;

	void Reset()
	{
		position = new GUIPlacer("Selection Commands");
	}

	void Awake()
	{
		gmMng = Singleton<GameManager>.Instance;
		GUIMng = Singleton<GUIManager>.Instance;
		content = new GUIContent();
	}

	public override void OnNGNGUI()
	{
		position.ProcessLoopData(5, ref rect);
		
		content.tooltip = move;
		if (GUI.Button(rect, content, skin.customStyles[4]))
		{
			SelectionOrderContext ctxt = new SelectionOrderContext(Order.Type.Move);

			GUIMng.AddInputContext(ctxt);
		}
		
		rect.x += position.xLoop;
		rect.y += position.yLoop;
		
		content.tooltip = attack;
		if (GUI.Button(rect, content, skin.customStyles[0]))
		{
			SelectionOrderContext ctxt = new SelectionOrderContext(Order.Type.Attack);

			GUIMng.AddInputContext(ctxt);
		}
		
		rect.x += position.xLoop;
		rect.y += position.yLoop;
		
		content.tooltip = patrol;
		if (GUI.Button(rect, content, skin.customStyles[5]))
		{
			SelectionOrderContext ctxt = new SelectionOrderContext(Order.Type.Patrol);
			
			GUIMng.AddInputContext(ctxt);
		}
		
		rect.x += position.xLoop;
		rect.y += position.yLoop;
		
		content.tooltip = stop;
		if (GUI.Button(rect, content, skin.customStyles[6]))
		{
			Order o = new Order(Order.Type.Stop, Vector3.zero, null);
			foreach (var unit in gmMng.selectionsUnits[0])
			{
				// Holding left Shift queues the order after the unit's current ones instead of
				// replacing them.
				if (!Input.GetKey(KeyCode.LeftShift))
					unit.SetOrder(o, true);
				else
					unit.AddOrder(o, true);
			}
		}
		
		rect.y += rect.height + position.spacing;
		
		content.tooltip = hold;
		if (GUI.Button(rect, content, skin.customStyles[3]))
		{
			Order o = new Order(Order.Type.Hold, Vector3.zero, null);
			foreach (var unit in gmMng.selectionsUnits[0])
			{
				if (!Input.GetKey(KeyCode.LeftShift))
					unit.SetOrder(o, true);
				else
					unit.AddOrder(o, true);
			}
		}
		
		//Tooltip
		if (GUI.tooltip != string.Empty)
		{
			// The rect is rebuilt from the placer, then offset and sized by tooltipPosition, so
			// the tooltip does not follow the hovered button.
			position.ProcessLoopData(5, ref rect);
			rect.x += tooltipPosition.x;
			rect.y += tooltipPosition.y;
			rect.width = tooltipPosition.width;
			rect.height = tooltipPosition.height;
			
			GUI.DrawTexture(rect, gmMng.graphics.backgroundOpaquePopup);
			GUI.Label(rect, GUI.tooltip, GUI.skin.FindStyle("ArialText"));
			
			// Clearing the global tooltip keeps later GUI code in the same pass from drawing it
			// again.
			GUI.tooltip = string.Empty;
		}
	}
}
