// Stand-in for GroupLab.SharedPhidgets, the library that reaches a Phidgets InterfaceKit board
// through a shared-dictionary server; neither the library nor the board can be had here. It holds
// only the members that the office program calls, plus PlugIn, Unplug, SetInput and SetSensor,
// which stand for a person handling a board. Like a real board's, its events come later, on a
// pool thread.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace GroupLab.SharedPhidgets
{
    public class BitStateChangeEventArgs : EventArgs
    {
        public int Index;
        public bool State;
    }

    public class IndexSensorChangeEventArgs : EventArgs
    {
        public int Index;
        public int Value;
    }

    public delegate void BitStateChangeEventHandler(object sender, BitStateChangeEventArgs e);
    public delegate void IndexSensorChangeEventHandler(object sender, IndexSensorChangeEventArgs e);

    public class ConnectionManager : Component
    {
        public ConnectionManager(IContainer container)
        {
            container.Add(this);
        }

        public string SharedDictionaryURL { get; set; }

        // No shared-dictionary server is run: the stand-in board is reached directly.
        public void OpenConnection()
        {
        }
    }

    public class Output
    {
        public bool State { get; set; }
    }

    public class InterfaceKit : Component
    {
        private bool _autoAttach = false;
        private string _pluggedSerial = null;

        public InterfaceKit(IContainer container)
        {
            container.Add(this);
            Outputs = new Output[8];
            for (int i = 0; i < Outputs.Length; i++)
            {
                Outputs[i] = new Output();
            }
        }

        public event EventHandler Attach;
        public event EventHandler Detach;
        public event BitStateChangeEventHandler InputChange;
        public event IndexSensorChangeEventHandler SensorChangeAsynchronous;

        public string ComponentDescriptionPrefix { get; set; }
        public string GUID { get; set; }
        public bool Invisible { get; set; }
        public bool OverrideDesignTimeLock { get; set; }
        public bool Attached { get; private set; }
        public Output[] Outputs { get; private set; }

        // Serial numbers of the boards that may attach; any board while it is empty.
        public List<string> FilterSerialNumbers { get; } = new List<string>();

        public bool AutoAttach
        {
            get { return _autoAttach; }
            set
            {
                _autoAttach = value;
                UpdateAttachment();
            }
        }

        public void PlugIn(int serial)
        {
            _pluggedSerial = Convert.ToString(serial);
            UpdateAttachment();
        }

        public void Unplug()
        {
            _pluggedSerial = null;
            UpdateAttachment();
        }

        public void SetInput(int index, bool state)
        {
            if (Attached)
            {
                Later(delegate { InputChange?.Invoke(this, new BitStateChangeEventArgs { Index = index, State = state }); });
            }
        }

        public void SetSensor(int index, int value)
        {
            if (Attached)
            {
                Later(delegate { SensorChangeAsynchronous?.Invoke(this, new IndexSensorChangeEventArgs { Index = index, Value = value }); });
            }
        }

        private void UpdateAttachment()
        {
            bool attached = _autoAttach && (_pluggedSerial != null) &&
                ((FilterSerialNumbers.Count == 0) || FilterSerialNumbers.Contains(_pluggedSerial));
            if (attached != Attached)
            {
                Attached = attached;
                Later(delegate { (attached ? Attach : Detach)?.Invoke(this, EventArgs.Empty); });
            }
        }

        private static void Later(Action raise)
        {
            ThreadPool.QueueUserWorkItem(delegate { raise(); });
        }
    }
}
