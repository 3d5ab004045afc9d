/*
 * Carries the new aspect that ZusiMonitor reports through StatusChanged; the value is set only by
 * the constructor.
 */
using System;
using ZusiMelder.Converter;

namespace ZusiMelder.Monitor
{
	internal class StatusChangedEventArgs : EventArgs
	{
		public Converter.Aspect Aspect { get; private set; }
		

		public StatusChangedEventArgs(Converter.Aspect aspect)
		{
			Aspect = aspect;
		}
	}
}
