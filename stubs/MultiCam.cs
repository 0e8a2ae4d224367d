// Stand-in for Euresys's MultiCam driver (Euresys.MultiCam.MC) of the GrabLink Full frame
// grabber: there is no grabber here, so this keeps the driver's instances and parameters in
// memory and makes the pages of an acquisition itself, on a background thread, into surfaces of
// unmanaged memory. Every call returns 0 on success and a negative code on a failure.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Euresys.MultiCam
{
    public static class MC
    {
        public const int SIG_SURFACE_PROCESSING = 1;
        public const int SIG_CLUSTER_UNAVAILABLE = 8;

        [StructLayout(LayoutKind.Sequential)]
        public struct SIGNALINFO
        {
            public int Signal;
            public uint SignalInfo;
        }

        public delegate void CALLBACK(ref SIGNALINFO signalInfo);

        public static class NativeMethods
        {
            private const uint CONFIGURATION = 0x20000000;
            private const uint BOARD = 0xE0000000;
            private const uint ERROR_TEXT = 0x188000;

            private const int MC_OK = 0;
            private const int MC_DRIVER_NOT_OPENED = -1;
            private const int MC_INVALID_HANDLE = -2;
            private const int MC_INVALID_PARAMETER = -3;
            private const int MC_INVALID_VALUE = -4;
            private const int MC_FILE_NOT_FOUND = -5;
            private const int MC_TIMEOUT = -6;

            private static readonly string[] s_error_text =
            {
                "", "Driver not opened", "Invalid handle", "Invalid parameter", "Invalid value", "File not found", "Timeout",
            };

            private class Instance
            {
                public Dictionary<string, string> Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                public IntPtr Memory = IntPtr.Zero;
                public CALLBACK Callback;
                public List<uint> Surfaces = new List<uint>();
                public Thread Acquisition;
                public Dictionary<int, SIGNALINFO> Signals = new Dictionary<int, SIGNALINFO>();
            }

            private static readonly object s_locker = new object();
            private static bool s_opened;
            private static uint s_next_handle = 0x80000000;
            private static readonly Dictionary<uint, Instance> s_instances = new Dictionary<uint, Instance>();

            /// <summary>
            /// The instance name is ignored, and opening always succeeds here even with no grabber
            /// present.
            /// </summary>
            public static int McOpenDriver(IntPtr instance_name)
            {
                lock (s_locker) { s_opened = true; }
                return MC_OK;
            }

            public static int McCloseDriver()
            {
                lock (s_locker) { s_opened = false; }
                return MC_OK;
            }

            /// <summary>
            /// Only the named model CHANNEL is known here.
            /// </summary>
            public static int McCreate(uint model_instance, out uint instance)
            {
                // Creating by model number always fails in this stub, where the real driver
                // accepts its numeric model identifiers.
                instance = 0;
                return MC_INVALID_VALUE;
            }

            public static int McCreateNm(string model_name, out uint instance)
            {
                instance = 0;
                lock (s_locker)
                {
                    if (!s_opened) return MC_DRIVER_NOT_OPENED;
                    if (model_name != "CHANNEL") return MC_INVALID_VALUE;
                    instance = s_next_handle++;
                    var channel = new Instance();
                    channel.Params["ChannelState"] = "IDLE";
                    channel.Params["SurfaceCount"] = "2";
                    channel.Params["Hactive_Px"] = "1024";
                    channel.Params["PageLength_Ln"] = "1";
                    channel.Params["ColorFormat"] = "Y8";
                    channel.Params["AcquisitionMode"] = "PAGE";
                    s_instances[instance] = channel;
                    return MC_OK;
                }
            }

            public static int McDelete(uint instance)
            {
                Instance channel;
                lock (s_locker)
                {
                    if (!s_instances.TryGetValue(instance, out channel)) return MC_INVALID_HANDLE;
                    channel.Params["ChannelState"] = "IDLE";
                }
                channel.Acquisition?.Join();
                lock (s_locker)
                {
                    FreeSurfaces(channel);
                    s_instances.Remove(instance);
                }
                return MC_OK;
            }

            /// <summary>
            /// The context argument is dropped, and SIGNALINFO here carries only Signal and
            /// SignalInfo. The real driver hands the context and instance back to the callback with
            /// each signal.
            /// </summary>
            public static int McRegisterCallback(uint instance, CALLBACK callback, uint context)
            {
                lock (s_locker)
                {
                    Instance channel;
                    if (!s_instances.TryGetValue(instance, out channel)) return MC_INVALID_HANDLE;
                    channel.Callback = callback;
                    return MC_OK;
                }
            }

            #region parameters
            /// <summary>
            /// Reads a parameter: board n answers DriverIndex n, the configuration object the
            /// error texts, a channel its BufferPitch from Hactive_Px and ColorFormat.
            /// </summary>
            private static int Get(uint instance, string name, out string value)
            {
                value = "";
                lock (s_locker)
                {
                    if (!s_opened) return MC_DRIVER_NOT_OPENED;
                    // Any handle from BOARD upward answers as a board here, with no check that
                    // such a board exists.
                    if (instance >= BOARD && name == "DriverIndex")
                    {
                        value = Text(instance - BOARD);
                        return MC_OK;
                    }
                    uint code;
                    if (instance == CONFIGURATION && uint.TryParse(name, out code) && code > ERROR_TEXT && code - ERROR_TEXT < s_error_text.Length)
                    {
                        value = s_error_text[code - ERROR_TEXT];
                        return MC_OK;
                    }
                    Instance item;
                    if (!s_instances.TryGetValue(instance, out item)) return MC_INVALID_HANDLE;
                    if (name == "BufferPitch")
                    {
                        value = BufferPitch(item).ToString(CultureInfo.InvariantCulture);
                        return MC_OK;
                    }
                    if (name == "SurfaceAddr")
                    {
                        value = item.Memory.ToInt64().ToString(CultureInfo.InvariantCulture);
                        return MC_OK;
                    }
                    if (!item.Params.TryGetValue(name, out value)) return MC_INVALID_PARAMETER;
                    return MC_OK;
                }
            }

            /// <summary>
            /// Writes a parameter. CamFile loads a camera file of "Param = Value;" lines; setting
            /// ChannelState to ACTIVE starts the acquisition and IDLE ends it.
            /// </summary>
            private static int Set(uint instance, string name, string value)
            {
                lock (s_locker)
                {
                    if (!s_opened) return MC_DRIVER_NOT_OPENED;
                    Instance item;
                    if (!s_instances.TryGetValue(instance, out item)) return MC_INVALID_HANDLE;
                    if (name == "CamFile")
                    {
                        if (!File.Exists(value)) return MC_FILE_NOT_FOUND;
                        foreach (string line in File.ReadAllLines(value))
                        {
                            string[] pair = line.Split(';')[0].Split('=');
                            if (pair.Length == 2) item.Params[pair[0].Trim()] = pair[1].Trim();
                        }
                        return MC_OK;
                    }
                    if (name == "ChannelState")
                    {
                        if (value != "IDLE" && value != "READY" && value != "ACTIVE") return MC_INVALID_VALUE;
                        if (value == "ACTIVE" && item.Params["ChannelState"] != "ACTIVE")
                        {
                            item.Params[name] = value;
                            StartAcquisition(instance, item);
                            return MC_OK;
                        }
                    }
                    if (name == "SurfaceState" && value != "FREE" && value != "RESERVED") return MC_INVALID_VALUE;
                    item.Params[name] = value;
                    return MC_OK;
                }
            }

            private static int GetNumber<T>(uint instance, string name, out T value, Func<string, T> parse)
            {
                value = default(T);
                string text;
                int status = Get(instance, name, out text);
                if (status != MC_OK) return status;
                try
                {
                    value = parse(text);
                }
                catch (FormatException)
                {
                    return MC_INVALID_VALUE;
                }
                return MC_OK;
            }

            private static string Id(uint parameter_id) => parameter_id.ToString(CultureInfo.InvariantCulture);
            private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
            private static int ParseInt(string text) => int.Parse(text, CultureInfo.InvariantCulture);
            private static long ParseLong(string text) => long.Parse(text, CultureInfo.InvariantCulture);
            private static uint ParseUInt(string text) => uint.Parse(text, CultureInfo.InvariantCulture);
            private static double ParseDouble(string text) => double.Parse(text, CultureInfo.InvariantCulture);
            private static IntPtr ParsePtr(string text) => new IntPtr(ParseLong(text));

            public static int McSetParamInt(uint instance, uint parameter_id, int value) => Set(instance, Id(parameter_id), Text(value));
            public static int McSetParamNmInt(uint instance, string parameter_name, int value) => Set(instance, parameter_name, Text(value));
            public static int McSetParamStr(uint instance, uint parameter_id, string value) => Set(instance, Id(parameter_id), value);
            public static int McSetParamNmStr(uint instance, string parameter_name, string value) => Set(instance, parameter_name, value);
            public static int McSetParamFloat(uint instance, uint parameter_id, double value) => Set(instance, Id(parameter_id), Text(value));
            public static int McSetParamNmFloat(uint instance, string parameter_name, double value) => Set(instance, parameter_name, Text(value));
            public static int McSetParamInst(uint instance, uint parameter_id, uint value) => Set(instance, Id(parameter_id), Text(value));
            public static int McSetParamNmInst(uint instance, string parameter_name, uint value) => Set(instance, parameter_name, Text(value));
            public static int McSetParamPtr(uint instance, uint parameter_id, IntPtr value) => Set(instance, Id(parameter_id), Text(value.ToInt64()));
            public static int McSetParamNmPtr(uint instance, string parameter_name, IntPtr value) => Set(instance, parameter_name, Text(value.ToInt64()));
            public static int McSetParamInt64(uint instance, uint parameter_id, long value) => Set(instance, Id(parameter_id), Text(value));
            public static int McSetParamNmInt64(uint instance, string parameter_name, long value) => Set(instance, parameter_name, Text(value));

            public static int McGetParamInt(uint instance, uint parameter_id, out int value) => GetNumber(instance, Id(parameter_id), out value, ParseInt);
            public static int McGetParamNmInt(uint instance, string parameter_name, out int value) => GetNumber(instance, parameter_name, out value, ParseInt);
            public static int McGetParamFloat(uint instance, uint parameter_id, out double value) => GetNumber(instance, Id(parameter_id), out value, ParseDouble);
            public static int McGetParamNmFloat(uint instance, string parameter_name, out double value) => GetNumber(instance, parameter_name, out value, ParseDouble);
            public static int McGetParamInst(uint instance, uint parameter_id, out uint value) => GetNumber(instance, Id(parameter_id), out value, ParseUInt);
            public static int McGetParamNmInst(uint instance, string parameter_name, out uint value) => GetNumber(instance, parameter_name, out value, ParseUInt);
            public static int McGetParamPtr(uint instance, uint parameter_id, out IntPtr value) => GetNumber(instance, Id(parameter_id), out value, ParsePtr);
            public static int McGetParamNmPtr(uint instance, string parameter_name, out IntPtr value) => GetNumber(instance, parameter_name, out value, ParsePtr);
            public static int McGetParamInt64(uint instance, uint parameter_id, out long value) => GetNumber(instance, Id(parameter_id), out value, ParseLong);
            public static int McGetParamNmInt64(uint instance, string parameter_name, out long value) => GetNumber(instance, parameter_name, out value, ParseLong);

            /// <summary>
            /// Copies the value, with its terminating zero, into the caller's buffer of max_length
            /// bytes.
            /// </summary>
            public static int McGetParamStr(uint instance, uint parameter_id, IntPtr value, uint max_length) => CopyString(Get(instance, Id(parameter_id), out string text), text, value, max_length);
            public static int McGetParamNmStr(uint instance, string parameter_name, IntPtr value, uint max_length) => CopyString(Get(instance, parameter_name, out string text), text, value, max_length);

            private static int CopyString(int status, string text, IntPtr buffer, uint max_length)
            {
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text ?? "");
                int length = (int)Math.Min(bytes.Length, max_length);
                Marshal.Copy(bytes, 0, buffer, length);
                Marshal.WriteByte(buffer, length, 0);
                return status;
            }
            #endregion

            #region signals
            public static int McWaitSignal(uint instance, int signal, uint timeout, out SIGNALINFO info)
            {
                info = default(SIGNALINFO);
                DateTime end = DateTime.Now.AddMilliseconds(timeout);
                lock (s_locker)
                {
                    Instance channel;
                    if (!s_instances.TryGetValue(instance, out channel)) return MC_INVALID_HANDLE;
                    channel.Signals.Remove(signal);
                    while (!channel.Signals.TryGetValue(signal, out info))
                    {
                        TimeSpan left = end - DateTime.Now;
                        if (left <= TimeSpan.Zero) return MC_TIMEOUT;
                        Monitor.Wait(s_locker, left);
                    }
                    return MC_OK;
                }
            }

            public static int McGetSignalInfo(uint instance, int signal, out SIGNALINFO info)
            {
                info = default(SIGNALINFO);
                lock (s_locker)
                {
                    Instance channel;
                    if (!s_instances.TryGetValue(instance, out channel)) return MC_INVALID_HANDLE;
                    return channel.Signals.TryGetValue(signal, out info) ? MC_OK : MC_INVALID_VALUE;
                }
            }
            #endregion

            #region acquisition
            private static int Param(Instance item, string name)
            {
                string text;
                int value;
                return item.Params.TryGetValue(name, out text) && int.TryParse(text, out value) ? value : 0;
            }

            private static int BufferPitch(Instance channel)
            {
                string format;
                channel.Params.TryGetValue("ColorFormat", out format);
                int bytes = format == "RGB24" ? 3 : format == "RGB32" ? 4 : format == "Y16" ? 2 : 1;
                return Param(channel, "Hactive_Px") * bytes;
            }

            private static void FreeSurfaces(Instance channel)
            {
                foreach (uint handle in channel.Surfaces)
                {
                    Marshal.FreeHGlobal(s_instances[handle].Memory);
                    s_instances.Remove(handle);
                }
                channel.Surfaces.Clear();
            }

            /// <summary>
            /// Makes SurfaceCount surfaces of BufferPitch x PageLength_Ln bytes and starts the
            /// pages: SeqLength_Pg in PAGE mode, SeqLength_Ln / PageLength_Ln in WEB mode, -1 for
            /// no end.
            /// </summary>
            private static void StartAcquisition(uint instance, Instance channel)
            {
                FreeSurfaces(channel);
                int size = BufferPitch(channel) * Param(channel, "PageLength_Ln");
                for (int i = 0; i < Param(channel, "SurfaceCount"); i++)
                {
                    var surface = new Instance { Memory = Marshal.AllocHGlobal(Math.Max(size, 1)) };
                    surface.Params["SurfaceState"] = "FREE";
                    s_instances[s_next_handle] = surface;
                    channel.Surfaces.Add(s_next_handle++);
                }
                int pages;
                if (channel.Params["AcquisitionMode"] == "WEB")
                {
                    int length = Param(channel, "SeqLength_Ln");
                    pages = length < 0 ? -1 : length / Math.Max(Param(channel, "PageLength_Ln"), 1);
                }
                else
                {
                    pages = Param(channel, "SeqLength_Pg");
                }
                channel.Acquisition = new Thread(() => Acquire(instance, channel, pages, size)) { IsBackground = true };
                channel.Acquisition.Start();
            }

            /// <summary>
            /// Writes each page, a pattern of the page number, into a FREE surface and signals it;
            /// with no FREE surface it signals that the cluster is unavailable.
            /// </summary>
            private static void Acquire(uint instance, Instance channel, int pages, int size)
            {
                for (int page = 0; pages < 0 || page < pages; page++)
                {
                    var info = new SIGNALINFO { Signal = SIG_CLUSTER_UNAVAILABLE };
                    CALLBACK callback;
                    lock (s_locker)
                    {
                        if (channel.Params["ChannelState"] != "ACTIVE" || channel.Acquisition != Thread.CurrentThread) return;
                        foreach (uint handle in channel.Surfaces)
                        {
                            if (s_instances[handle].Params["SurfaceState"] != "FREE") continue;
                            for (int i = 0; i < size; i++)
                            {
                                // Pages are filled with the byte pattern page + i instead of image
                                // data: page 2 writes 2, 3, 4 and so on, wrapping at 256. No
                                // camera is read.
                                Marshal.WriteByte(s_instances[handle].Memory, i, (byte)(page + i));
                            }
                            info = new SIGNALINFO { Signal = SIG_SURFACE_PROCESSING, SignalInfo = handle };
                            break;
                        }
                        channel.Signals[info.Signal] = info;
                        Monitor.PulseAll(s_locker);
                        string enabled;
                        channel.Params.TryGetValue(Id(0x60000u + (uint)info.Signal), out enabled);
                        callback = enabled == "ON" ? channel.Callback : null;
                    }
                    callback?.Invoke(ref info);
                    // Pages follow each other about every 5 ms plus the fill time, not at any
                    // camera's line or frame rate.
                    Thread.Sleep(5);
                }
                lock (s_locker)
                {
                    if (channel.Acquisition == Thread.CurrentThread) channel.Params["ChannelState"] = "IDLE";
                }
            }
            #endregion
        }
    }
}
