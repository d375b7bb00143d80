// Stand-in for the fftwlib wrapper that DetekceTWA was written against, which no registry here
// serves. It holds only the members the program calls, each handing on to Debian's
// single-precision FFTW (package libfftw3-single3, libfftw3f.so.3), with FFTW's own values.
using System;
using System.Runtime.InteropServices;

namespace fftwlib
{
	public enum fftw_direction : int
	{
		Forward = -1,
		Backward = 1
	}

	[Flags]
	public enum fftw_flags : uint
	{
		Estimate = 1U << 6
	}

	public static class fftwf
	{
		private const string Library = "libfftw3f.so.3";

		[DllImport(Library)]
		private static extern IntPtr fftwf_malloc(UIntPtr length);

		/// <summary>Allocates length bytes aligned for FFTW.</summary>
		public static IntPtr malloc(int length)
		{
			return fftwf_malloc((UIntPtr)length);
		}

		[DllImport(Library, EntryPoint = "fftwf_free")]
		public static extern void free(IntPtr memory);

		[DllImport(Library, EntryPoint = "fftwf_plan_dft_1d")]
		public static extern IntPtr dft_1d(int n, IntPtr input, IntPtr output, fftw_direction direction, fftw_flags flags);

		[DllImport(Library, EntryPoint = "fftwf_execute")]
		public static extern void execute(IntPtr plan);

		[DllImport(Library, EntryPoint = "fftwf_destroy_plan")]
		public static extern void destroy_plan(IntPtr plan);
	}
}
