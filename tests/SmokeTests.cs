using IBM.Data.Tools.CommandCache.nongui;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void Smoke()
		{
			Assert.Equal("IN", Db2Parameter.NormalizeDirection("Input"));
		}
	}
}
