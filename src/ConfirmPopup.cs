using System;
using UnityEngine;

/// <summary>
/// A popup with a text and OK and Cancel: OK runs the confirm action and closes, Cancel runs the
/// cancel action (if any) and closes. Without a confirm action it is a plain message.
/// </summary>
public class ConfirmPopup : AbstractZenmevelWindow
{
    public static ConfirmPopup Instance = new ConfirmPopup();

    private ZenmevelLabel textLabel;
    private Action confirmAction;
    private Action cancelAction;

    private ConfirmPopup()
        : base(WindowOrderTier.Top)
    {
        this.AllowsDragging = false;
    }

    protected override void SubclassReinitializeForNewGame()
    {
        Hide();
    }

    protected override void SubclassInit()
    {
        textLabel = new ZenmevelLabel("");
        AddControl(textLabel, 400, 48);
        BeginRow();
        AddButton(100, 26, Language.Current.GetValue("OK"), delegate ()
        {
            Hide();
            if (confirmAction != null)
                confirmAction();
        });
        AddLabel(20, 26, "");
        AddButton(100, 26, Language.Current.GetValue("Cancel"), delegate ()
        {
            Hide();
            if (cancelAction != null)
                cancelAction();
        });
        EndRow();
        SetFromControls();
    }

    public void Show(string Text, Action ConfirmAction, Action CancelAction)
    {
        Initialize();
        textLabel.Text = Text;
        confirmAction = ConfirmAction;
        cancelAction = CancelAction;
        Show();
    }

    protected override bool SubclassPreRender()
    {
        CenterWindow();
        return true;
    }
}
