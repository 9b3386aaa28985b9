/*
 * Times a span of code between startMeasure and finishMeasure calls, using DateTime.MinValue to
 * mark that no measurement is running.
 */
using System;

namespace CCToolWindow
{
	/// <summary>
	/// This is a utility class for performing manual performance measurements against critical sections of code.
	/// Clients of this class are expected to call startMeasure() and then finishMeasure() to mark the boundaries
	/// of a set of instructions.
	/// </summary>
	public class PerformanceMeasureUtil
	{

		private DateTime startTime;

		public PerformanceMeasureUtil()
		{
			// initailize start time for debugging purposes - otherwise first time calling finishMeasure
			// would get garbage
			this.startTime = DateTime.MinValue;
		}

		/// <summary>
		/// Start measurement by marking a starting time. 
		/// </summary>
		public void startMeasure()
		{
			// record current time 
			this.startTime = DateTime.Now;
		}

		/// <summary>
		/// Finish measurement by computing the time taken to do the processing.
		/// </summary>
		public void finishMeasure()
		{
			DateTime endTime = DateTime.Now;

			// The difference is taken only after a matching startMeasure. Calling finishMeasure
			// first, or twice, skips it. Either way the start is reset, so the next finish needs a
			// fresh start.
			if (this.startTime != DateTime.MinValue)
			{
				// compute the time difference
				TimeSpan diff = endTime.Subtract(this.startTime);
			}

			// mark start time as invalid to prevent accidental use
			this.startTime = DateTime.MinValue;
		}

	}
}
