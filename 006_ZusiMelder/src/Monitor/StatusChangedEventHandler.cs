/*
 * Signature of ZusiMonitor's StatusChanged event, whose arguments carry the new aspect.
 */
namespace ZusiMelder.Monitor
{
	internal delegate void StatusChangedEventHandler(object sender, StatusChangedEventArgs e);
}
