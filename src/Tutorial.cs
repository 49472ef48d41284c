using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial: a list of steps shown one at a time in the messages window, each as a line with
/// the descriptor "E"; pressing Enter (or clicking that line) moves to the next step.
/// </summary>
public class Tutorial
{
    public readonly List<string> Steps;
    public int CurrentStep;

    public Tutorial(List<string> Steps)
    {
        this.Steps = Steps;
        ShowCurrentStep();
    }

    public void OnEnterKeyPressed()
    {
        CurrentStep++;
        ShowCurrentStep();
    }

    private void ShowCurrentStep()
    {
        if (CurrentStep < Steps.Count)
            ZenmevelGUIManager.Instance.LocalMessages.Add(new TextLine("E", Steps[CurrentStep], FontType.ChatText, ColorMath.White, 700));
    }
}
