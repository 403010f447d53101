using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	static void Do(params string[] commands) {
		foreach (string command in commands) Program.Command(command);
	}

	[Fact]
	public void PlayLoadsTheLevelWhoseScriptsStart() {
		Program.Start();
		Do("click Play", "wait 1");
		Assert.Equal(10, ZabikuchController.instance.hp);
		Assert.Equal(6, ZabikuchController.instance.mouth.Count);
		Assert.Equal("10", GameObject.Find("Zabikuch").GetComponentInChildren<TextMesh>().text);
	}
}
