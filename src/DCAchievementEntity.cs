/// <summary>
/// Runtime state of one achievement: its progress, whether its goal is reached (claimable) and
/// whether its reward was claimed and it waits hidden for its daily reset.
/// </summary>
public class DCAchievementEntity
{
    public string achieveName;
    public bool isComplete;
    public bool isHidden;
    public double currentStep;
    /// <summary>
    /// Unix seconds of the last completion; 0 means never.
    /// </summary>
    public double lastCompleteDay;

    public DCAction OnAchieveStepChange;

    DCAchievementOriginalData original;

    public DCAchievementEntity(DCAchievementOriginalData originalData)
    {
        original = originalData;
        achieveName = originalData.achieveName;
    }

    public DCAchievementOriginalData GetOriginal()
    {
        return original;
    }

    /// <summary>
    /// Sets the progress, held at most at the goal. Reaching the goal completes it once: isComplete,
    /// lastCompleteDay = now, and the manager's OnAchieveComplete with its name.
    /// </summary>
    public void SetStep(double step)
    {
        currentStep = System.Math.Min(step, original.GetGoalStep());
        bool completedNow = false;
        if (!isComplete && currentStep >= original.GetGoalStep())
        {
            isComplete = true;
            lastCompleteDay = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            completedNow = true;
        }
        OnAchieveStepChange.doAction();
        if (completedNow && DCAchievementManager.Instance != null)
            DCAchievementManager.Instance.OnAchieveComplete.doAction(achieveName);
    }

    /// <summary>
    /// Progress back to 0; a completed achievement stays completed.
    /// </summary>
    public void ResetStep()
    {
        currentStep = 0;
        OnAchieveStepChange.doAction();
    }

    /// <summary>
    /// Hides it (reward claimed) until CompleteReset.
    /// </summary>
    public void HideAchievement()
    {
        isHidden = true;
        if (DCAchievementManager.Instance != null)
            DCAchievementManager.Instance.OnAchieveHide.doAction(achieveName);
    }

    /// <summary>
    /// Full reset once a day has passed: visible again, not completed, progress 0.
    /// </summary>
    public void CompleteReset()
    {
        isComplete = false;
        isHidden = false;
        currentStep = 0;
        OnAchieveStepChange.doAction();
        if (DCAchievementManager.Instance != null)
            DCAchievementManager.Instance.OnAchieveUIUpdate.doAction();
    }
}
