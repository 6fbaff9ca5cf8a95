public enum DCEffectType
{
    // Flat cats per second; catSec is the same effect under the name DevData.GetEffectType reads.
    cat,
    catSec = cat,
    catPer,
    coinPer,
    albaRewardPer
}
