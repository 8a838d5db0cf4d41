/*
 * Tests PerfCounterTimer by timing a 50 ms sleep between Start and Stop and reading the result as
 * ticks, seconds and a TimeSpan. A second Start and Stop times anew. Calls out of order throw
 * InvalidOperationException with fixed messages.
 */
using System;
using System.Threading;
using IBM.Data.Tools.CommandCache.nongui;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	public class PerfCounterTimerTests
	{
		// A short sleep timed through the native counter (generous bounds: noisy machines).
		[Fact]
		public void TimesASleep()
		{
			PerfCounterTimer timer = new PerfCounterTimer();
			Assert.Equal(1000000000UL, timer.Frequency); // the stand-in counter counts nanoseconds
			timer.Start();
			Thread.Sleep(50);
			timer.Stop();
			Assert.True(timer.ElapsedTicks > 0);
			// The wide upper bounds let a slow or busy machine pass, while the lower bounds still
			// show that the sleep was counted.
			Assert.InRange(timer.ElapsedSeconds, 0.045, 5.0);
			Assert.InRange(timer.ElapsedTimeSpan.TotalMilliseconds, 45.0, 5000.0);

			// Start again after Stop times anew, not from the first Start.
			ulong first = timer.ElapsedTicks;
			timer.Start();
			timer.Stop();
			// An immediate Start and Stop must read fewer ticks than the 50 ms run.
			Assert.True(timer.ElapsedTicks < first);
		}

		[Fact]
		public void OutOfOrderCallsThrow()
		{
			PerfCounterTimer timer = new PerfCounterTimer();
			// Stop before Start, or any elapsed read before Start, reports "not started". Elapsed
			// reads between Start and Stop report "not stopped", and a second Stop reports
			// "already stopped".
			Assert.Equal("The counter was not started", Assert.Throws<InvalidOperationException>(() => timer.Stop()).Message);
			Assert.Equal("The counter was not started", Assert.Throws<InvalidOperationException>(() => timer.ElapsedTicks).Message);
			timer.Start();
			Assert.Equal("The counter was not stopped", Assert.Throws<InvalidOperationException>(() => timer.ElapsedSeconds).Message);
			Assert.Equal("The counter was not stopped", Assert.Throws<InvalidOperationException>(() => timer.ElapsedTimeSpan).Message);
			timer.Stop();
			Assert.Equal("The counter was already stopped", Assert.Throws<InvalidOperationException>(() => timer.Stop()).Message);
		}
	}
}
