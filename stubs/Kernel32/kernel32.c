/*
 * Stands in for the performance counter of Windows' Kernel32.dll
 * (QueryPerformanceCounter, QueryPerformanceFrequency), which Linux lacks.
 * The counter is the monotonic clock (clock_gettime(CLOCK_MONOTONIC)) in
 * nanoseconds, so the frequency is 1,000,000,000 ticks per second.
 * Both return nonzero (TRUE) on success and zero (FALSE) on failure, as the
 * Windows functions do; the out value is a 64-bit integer (LARGE_INTEGER).
 */
#include <stdint.h>
#include <time.h>

#define TICKS_PER_SECOND 1000000000LL

int QueryPerformanceCounter(int64_t *counter)
{
	struct timespec now;

	if (counter == 0 || clock_gettime(CLOCK_MONOTONIC, &now) != 0)
		return 0;
	*counter = (int64_t)now.tv_sec * TICKS_PER_SECOND + now.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
	if (frequency == 0)
		return 0;
	*frequency = TICKS_PER_SECOND;
	return 1;
}
