/// <summary>
/// This class manages asking the player to review the game after
/// configured battles.
/// </summary>
public sealed class ReviewManager
{
    const string TITLE_ID      = "REVIEW_MESSAGE_TITLE";
    const string TITLE_MESSAGE = "REVIEW_MESSAGE_BODY";

    /// <summary>
    /// Init this instance.
    /// </summary>
    public static void Init()
    {
        
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public static void Reset()
    {
    }

    /// <summary>
    /// Checks every configured battle number, so a battle listed twice prompts twice. A loss
    /// prompts only when m_rateusWinOnly is false.
    /// </summary>
    public static void ShowReviewPrompt(int battle, bool won)
    {
        foreach(int i in GameSettings.m_rateusBattles)
        {
            if(i == battle)
            {
                if(won)
                {
                    AskForReview();
                }
                else if(GameSettings.m_rateusWinOnly == false)
                {
                    AskForReview();
                }
            }
        }
    }

    public static void AskForReview()
    {
    }

    /// <summary>
    /// Only the open-market choice reports true to RaiseOnReviewUs; remind-later and
    /// don't-ask-again both report false.
    /// </summary>
    static void OnAskForReviewWillOpenMarketEvent()
    {
        EventManager.RaiseOnReviewUs(true);
    }

    static void OnAskForReviewRemindMeLaterEvent()
    {
        EventManager.RaiseOnReviewUs(false);
    }

    static void OnAskForReviewDontAskAgainEvent()
    {
        EventManager.RaiseOnReviewUs(false);
    }

    
} // End of class ReviewManager
