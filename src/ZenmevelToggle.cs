/*
 * Checkbox control with an optional label. Render draws a Unity GUI toggle and flips the stored
 * state on a click when enabled. The changed delegate can reject the flip by returning false,
 * which puts the state back. SetIsOn changes the state without calling the delegate.
 */
using UnityEngine;
using Zenmevel.Universal;

public class ZenmevelToggle : AbstractZenmevelControl
{
	bool isOn = false;
	string labelText = "";
	ZenmevelToggleChangedDelegate changedDelegate = null;

	public ZenmevelToggle()
	{
	}
	public void SetIsOn(bool NewValue)
	{
		this.isOn = NewValue;
	}
	public bool GetIsOn()
	{
		return this.isOn;
	}
	public void SetLabelText(string NewLabelText)
	{
		this.labelText = NewLabelText;
	}
	public void SetChangedDelegate(ZenmevelToggleChangedDelegate NewChangedDelegate)
	{
		this.changedDelegate = NewChangedDelegate;
	}

	public override void Render(Rect ParentBounds, Vector2 EffectiveScrollPosition, Vector3 MousePositionFromTopLeft)
	{
		Rect bounds = GetBounds( ParentBounds );
		// GUI.Toggle returns the clicked state, so a difference means a click this frame; when
		// disabled the click is ignored and the stored state is kept.
		if (this.isOn != GUI.Toggle( bounds, this.isOn, "" ) && this.IsEnabled)
		{
			this.isOn = !this.isOn;
			// The state is flipped before the delegate runs, so the delegate receives the new
			// value; returning false flips it back.
			if (this.changedDelegate != null)
				if (!this.changedDelegate( this.isOn ))
					this.isOn = !this.isOn;
		}

		if (this.labelText != null && this.labelText != "")
			ZenmevelGUIManager.Instance.DrawTextViaRenderer( new Rect( bounds.x + 20, bounds.y + 7, bounds.width - 20, bounds.height ), this.labelText, FontType.LightNormalNowrap, false, false );

		TryMouseoverEvent( bounds, MousePositionFromTopLeft );
	}
}
