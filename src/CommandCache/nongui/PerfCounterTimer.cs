using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


///////////////////////////////////////////////////////////////////////////
//
//  File Name   : PerfCounterTimer.cs
//
//  Description : This module contains a high resolution timer based on
//                the Windows performance counter.
//
///////////////////////////////////////////////////////////////////////////

namespace IBM.Data.Tools.CommandCache.nongui
{

    ////////////////////////////////////////////////////////////////////////
    //
    // Name: PerfCounterTimer
    //
    // Description: This class provides access to the high performance counter
    //              by search for the specific DLL and Entry Points and using
    //              the external call.
    //
    ////////////////////////////////////////////////////////////////////////
    public class PerfCounterTimer
    {

        //
        // These variables are only for internal use.
        private bool started;
        private bool stopped;

        private ulong startTicks;
        private ulong stopTicks;

        private ulong frequency; // By default set to Zero;


        ////////////////////////////////////////////////////////////////////
        //
        // Name: QueryPerformanceCounter (Function)
        //
        // Description: This method queries the performance counter to get the 
        //              private amount of time. The DllImport statement tells 
        //              the compiler that the code is implemented in native 
        //              Windows. The parameter value is the amount of time 
        //              as private value.
        //
        // Warnings: This method can only be used with Windows kernel 
        //           so try avoiding it with other systems.
        //
        ////////////////////////////////////////////////////////////////////
        [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceCounter")]
        private static extern bool QueryPerformanceCounter(out ulong counter);

        ////////////////////////////////////////////////////////////////////
        //
        // Name: QueryPerformanceFrequency (Function)
        //
        // Description: This method queries the performance counter to get the
        //              frequency that this computer tick considered to be.
        //              The Best Resolution is given by getting to know this 
        //              value so you can use it to work with your time in a 
        //              really accurate form. The DllImport statement tells the 
        //              compiler that the code is implemented in native Windows.
        //              The parameter value is the amount of Ticks of the system
        //              as private value.
        //
        // Warnings: This method can only be used with Windows kernel 
        //           so try avoiding it with other systems.
        //
        ////////////////////////////////////////////////////////////////////
        [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceFrequency")]
        private static extern bool QueryPerformanceFrequency(out ulong frequency);

        ////////////////////////////////////////////////////////////////////
        //
        // Name: PerfCounterTimer (Constructor)
        //
        // Description: Initializes a new instance of the PerfCounterTimer class.
        //
        // Warnings: This method can only be used with Windows kernel 
        //           so try avoiding it with other systems.
        //
        ////////////////////////////////////////////////////////////////////
        public PerfCounterTimer()
        {
            //
            // These are not visible, so they are only for internal use.
            this.startTicks = 0;
            this.stopTicks = 0;
            this.started = false;
            this.stopped = false;

            //
            // The following variable is reachable by everyone of course.
            if (!PerfCounterTimer.QueryPerformanceFrequency(out this.frequency))
            {
                // QueryPerformanceFrequency failed
                throw new Win32Exception();
            }
        }


        ////////////////////////////////////////////////////////////////////
        // 
        // Name: Start (Methods)
        //
        // Description: This method starts the internal high performance 
        //              counter to get in count the amount of time.
        //
        ////////////////////////////////////////////////////////////////////
        public void Start()
        {
            // Lets reset the internal counters of our system.
            this.stopTicks = 0;
            // Start clears any earlier stop, so one instance can be restarted and timed again.
            // Without this, a second Stop would throw "already stopped".
            this.stopped = false;

            // Mark the counter as started.
            this.started = true;

            // Yields the rest of this thread's time slice.
            System.Threading.Thread.Sleep(0);

            // Get the high performance counter available in the system
            PerfCounterTimer.QueryPerformanceCounter(out this.startTicks);
        }


        ////////////////////////////////////////////////////////////////////
        // 
        // Name: Stop (Methods)
        //
        // Description: This method stops the internal high performance 
        //              counter to get in count the amount of time.
        //
        ////////////////////////////////////////////////////////////////////
        public void Stop()
        {
            // The counter is read first; it is kept only once the checks below pass.
            ulong ticks;
            PerfCounterTimer.QueryPerformanceCounter(out ticks);

            // Then we need to make sure that the counters are in count.
            if (!this.started)
                throw new System.InvalidOperationException("The counter was not started");

            // Each Start allows only one successful Stop.
            if (this.stopped)
                throw new System.InvalidOperationException("The counter was already stopped");

            // Only now can the elapsed properties return a value instead of throwing.
            this.stopTicks = ticks;
            this.stopped = true;

        }


        ////////////////////////////////////////////////////////////////////
        //
        // Name: ElapsedTicks (Get Property)
        //
        // Description: This property returns the amount of ticks between
        //              the starting time and the end of time.
        //
        // Returns: The amount of the Elapsed Time of the System.
        //
        ////////////////////////////////////////////////////////////////////
        public ulong ElapsedTicks
        {
            // Reading is allowed only after both Start and Stop have run. Otherwise
            // InvalidOperationException is thrown.
            get
            {
                // First we need to make sure that the counters are in count.
                // We also need to make sure that the counters are ok.
                if (!this.started)
                    throw new System.InvalidOperationException("The counter was not started");

                if (!this.stopped)
                    throw new System.InvalidOperationException("The counter was not stopped");

                // Return our variables counters
                return (stopTicks - startTicks);
            }

        }


        ////////////////////////////////////////////////////////////////////
        // 
        // Name: ElapsedSeconds (Get Property)
        //
        // Description: This property returns the amount of seconds between
        //              the starting time and the end of time.
        // 
        // Returns: The amount of the Elapsed Time of the System.
        //
        ////////////////////////////////////////////////////////////////////
        public double ElapsedSeconds
        {
            get
            {
                // Our seconds can be computed with a small formula
                return (double)ElapsedTicks / (double)Frequency;
            }
        }


        ////////////////////////////////////////////////////////////////////
        //
        // Name: Frequency (Get Property)
        //
        // Description: This property returns the frequency of the
        //              performance counter, in ticks per second.
        // Returns: The frequency of the performance counter.
        //
        ////////////////////////////////////////////////////////////////////
        public ulong Frequency
        {
            get
            {
                // Return the frequency counter as a simple ulong
                return this.frequency;
            }

        }


        ////////////////////////////////////////////////////////////////////
        //
        // Name: ElapsedTimeSpan (Get Property)
        //
        // Description: This property returns the time between the
        //              starting time and the end of time.
        //
        // Returns: The Elapsed Time as a TimeSpan.
        //
        ////////////////////////////////////////////////////////////////////
        public TimeSpan ElapsedTimeSpan
        {
            get
            {
                // Return our counter as a simple Time Span object,
                // so it looks more transparent to external users
                return TimeSpan.FromSeconds(ElapsedSeconds);

            }
        }

    }

}
/////////////////////////////////////////////////////////////////////////////
////                End of Watch Forever Module                          ////
/////////////////////////////////////////////////////////////////////////////
