using UnityEngine;
using Xunit;

public class LayoutTests
{
	[Fact]
	public void EachPanelIsScaledAndPlacedForTheScreenAtLaunch()
	{
		// At 1048 x 622 the scale doubles against 524 x 311; a panel starts at the centre (524, 311).
		var scene = Setup.Launch(1048, 622);
		string Placed(string name) => scene[name].transform.position + " " + scene[name].transform.localScale;
		Assert.Equal("(179.2, 371.3, 0) (2, 2, 1)", Placed("settForm"));
		Assert.Equal("(179.2, 477.04, 0) (2, 2, 1)", Placed("statTable"));
		Assert.Equal("(24.8, 108, 0) (2, 2, 1)", Placed("dosa"));
		Assert.Equal("(24.8, 514.6, 0) (2, 2, 1)", Placed("zoomer"));
		Assert.Equal("(524, 311, 0) (2, 2, 1)", Placed("mirino"));
	}
}
