/*
 * Marking device contract that combines identity events with a connection. It can start, stop,
 * reset or preview a marking, and report whether marking is running and whether preview mode is
 * on. A MarkingResult arrives through MarkingFinished.
 */
using Zenvabex.Drivers.Core;
using Zenvabex.Drivers.Core.Model;
using System;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IMarkingDevice : IDevice, Core.Interfaces.ConnectionHandling.IConnection
    {
        //properties
        bool IsInPreviewMarkingMode { get; }

        event EventHandler<MarkingResult> MarkingFinished;

        //methods
        void StartMarking();

        void StopMarking();

        void ResetMarking();

        bool IsMarking();

        void PreviewMarking();
    }
}
