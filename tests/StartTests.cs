using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : TestBase
{
    [Fact]
    public void StartListsTheSceneDataInIdOrderAndPaysCatsEachSecond()
    {
        Scene.Build();
        // A loader of the scene's that wakes after the others still comes first in the list.
        GameObject holder = Host.Build("holder", null);
        holder.SetActive(false);
        Host.Build<QuestDataLoader>("quest000", holder.transform).questData =
            new QuestData { id = "quest000", rewardCost = new DCDoubleCost(DCCostType.coin, 1), cost = new DCDoubleCost(DCCostType.cat, 1) };
        holder.SetActive(true);
        Host.Frame();

        Assert.True(StartFlag.isStart);
        Assert.Equal(new[] { "quest000", "quest001", "quest002", "quest003", "quest004", "quest005" }, QuestData.list.Select(q => q.id));
        Assert.Equal(TreasureData.dict.Keys.OrderBy(k => k), TreasureData.list.Select(t => t.id));
        Assert.Equal(new[] { "dev001", "dev002", "dev003" }, DevData.list.Select(d => d.id));
        Assert.NotNull(DCAchievementManager.Instance.GetAchieveEntityByName("achvDef-01"));

        // dev001 makes cats: its level is paid out every second from then on.
        UserData ud = DataClass.Instance.userData;
        ud.DevLevelup("dev001", DevData.dict["dev001"].GetEffectType(), 4);
        Assert.Equal(4, CatGenerator.Instance.deltaCat);
        double cats = ud.cat;
        Host.Run(1f);
        Assert.Equal(cats + 4, ud.cat);
        Host.Run(1f);
        Assert.Equal(cats + 8, ud.cat);
    }
}
