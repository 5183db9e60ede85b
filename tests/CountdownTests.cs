using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CountdownTests {
	static void Run (float seconds) {
		for (int i = 0; i < seconds * 60; i++) {
			Engine.Frame();
		}
	}

	[Fact]
	public void CountsDownAndGoes () {
		GameObject g = new GameObject("Countdown");
		Text text = g.AddComponent<Text>();
		g.AddComponent<countdown>();
		Run(3.1f);
		Assert.Equal("wait 15", text.text);
		Run(15);
		Assert.False(g);
	}
}
