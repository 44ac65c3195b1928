using System.IO;
using UnityEngine;
using Xunit;

// The engine rules the game's views and scenes rest on, driven through first-commit components.
public class EngineTests
{
    static AssetBundle Bundle(string file, string json)
    {
        string dir = Path.Combine(TestHost.Persistent, "t.assetbundle");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, file), json);
        return AssetBundle.CreateFromFile(dir);
    }

    const string Card = @"{ ""name"": ""Card"", ""components"": [ { ""type"": ""PrefabCard"", ""fields"": {
      ""spCardFrame"": ""Frame"", ""spFrame1"": ""Frame"", ""spTypeIcon"": ""Frame"", ""spAvatar"": ""Frame"",
      ""lbLevel"": ""Level"", ""lbGrade"": ""Grade"", ""tStarRoot"": ""Stars"", ""spStars"": [""Stars/S1"", ""Stars/S2"", ""Stars/S3""],
      ""centerX"": 10, ""deltaX"": 4 } } ],
      ""children"": [ { ""name"": ""Frame"", ""components"": [ { ""type"": ""UISprite"" } ] },
        { ""name"": ""Level"", ""components"": [ { ""type"": ""UILabel"" } ] }, { ""name"": ""Grade"", ""components"": [ { ""type"": ""UILabel"" } ] },
        { ""name"": ""Stars"", ""components"": [ { ""type"": ""Transform"", ""fields"": { ""localPosition"": [0, 7, 0] } } ],
          ""children"": [ { ""name"": ""S1"", ""components"": [ { ""type"": ""UISprite"" } ] },
            { ""name"": ""S2"", ""components"": [ { ""type"": ""UISprite"" } ] }, { ""name"": ""S3"", ""components"": [ { ""type"": ""UISprite"" } ] } ] } ] }";

    [Fact]
    public void PrefabCard_clone_is_filled_through_its_own_children_and_leaves_the_template_alone()
    {
        TestHost.Reset();
        var template = (GameObject)Bundle("Card.prefab", Card).Load("Card", typeof(GameObject));
        var card = ((GameObject)Object.Instantiate(template)).GetComponent<PrefabCard>();

        card.SetCard(12, 2, 5, 1, 2, 3, 0);

        Assert.Equal("Lv.12", card.transform.Find("Level").GetComponent<UILabel>().text);
        Assert.Equal("", template.transform.Find("Level").GetComponent<UILabel>().text);
        Transform stars = card.transform.Find("Stars");
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(stars.GetComponentsInChildren<UISprite>(), s => s.enabled));
        Assert.Equal(new Vector3(8, 7, 0), stars.localPosition);
        Assert.True(template.transform.Find("Stars/S3").GetComponent<UISprite>().enabled);
        Assert.Null(GameObject.Find("Card"));
    }

    [Fact]
    public void Delay_hides_its_tree_at_start_and_shows_it_again_after_the_delay()
    {
        TestHost.Reset();
        var template = (GameObject)Bundle("Fx.prefab", @"{ ""name"": ""Fx"", ""components"": [ { ""type"": ""Delay"", ""fields"": { ""delayTime"": 0.5 } } ],
            ""children"": [ { ""name"": ""Glow"" } ] }").Load("Fx");
        GameObject fx = (GameObject)Object.Instantiate(template);
        Assert.True(fx.activeSelf);

        EngineLoop.RunFrame();
        Assert.False(fx.activeSelf);
        Assert.False(fx.transform.Find("Glow").gameObject.activeSelf);

        EngineLoop.RunSeconds(0.4f);
        Assert.False(fx.activeSelf);
        EngineLoop.RunSeconds(0.1f);
        Assert.True(fx.activeSelf);
        Assert.True(fx.transform.Find("Glow").gameObject.activeInHierarchy);
    }

    [Fact]
    public void Level_load_keeps_only_DontDestroyOnLoad_objects_and_lets_the_host_build_the_scene()
    {
        TestHost.Reset();
        var kept = new GameObject("Kept").AddComponent<DonotDestroyMono>();
        Object.DontDestroyOnLoad(kept);
        var child = new GameObject("Child");
        child.transform.parent = kept.transform;
        var dropped = new GameObject("Dropped").AddComponent<DonotDestroyMono>();
        string built = null;
        EngineLoop.LevelLoaded = name => { built = name; new GameObject("BattleRoot"); };

        AsyncOperation op = Application.LoadLevelAsync("Battle");
        Assert.False(op.isDone);
        EngineLoop.RunFrame();

        Assert.True(op.isDone);
        Assert.Equal(1f, op.progress);
        Assert.Equal("Battle", built);
        Assert.Equal("Battle", Application.loadedLevelName);
        Assert.True(dropped == null);
        Assert.True(kept != null && child != null);
        Assert.NotNull(GameObject.Find("BattleRoot"));
    }
}
