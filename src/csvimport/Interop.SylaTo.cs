/*
 * Declares COM interop types for an importer object that is driven through IDispatch and also
 * advertises an events interface. An event provider wraps the object's connection point. The
 * constructor only casts the given object to IConnectionPointContainer. Init looks up the
 * connection point and creates the sink list. Finalize, which Dispose also calls, unadvises each
 * recorded sink cookie and then releases the connection point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SylaTo
{
    /// <summary>
    /// Sink object for the events interface. Its cookie is the handle the provider passes to
    /// Unadvise during cleanup.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCSCImportEvents_SinkHelper : _DCSCImportEvents
    {
        /// <summary>
        /// Starts at zero. Finalize hands it to IConnectionPoint.Unadvise for this sink.
        /// </summary>
        public int m_dwCookie;

        internal _DCSCImportEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    internal sealed partial class _DCSCImportEvents_EventProvider : _DCSCImportEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor. Init uses it only to find the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds sink helpers whose cookies are unadvised in Finalize. It stays null until Init
        /// runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init succeeds. Finalize uses that null to skip all cleanup.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Must run before Finalize can release anything. FindConnectionPoint takes the interface
        /// id by ref and returns the point through an out argument.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The Guid(byte[]) constructor requires exactly 16 bytes and throws ArgumentException
            // otherwise.
            Guid eventsInterfaceId = new Guid(new byte[] { 0x90, 0xcb, 0x87, 0xb0, 0xcc, 0x25, 0xc1, 0x4a, 0x99, 0x1e, 0xa5, 0x14, 0x1d, 0x2c, 0xe3, 0x80 });
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer. No connection point lookup happens here.
        /// </summary>
        public _DCSCImportEvents_EventProvider(Object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)ConnectionPointContainer;
        }

        /// <summary>
        /// Runs the same cleanup as Finalize, then calls GC.SuppressFinalize on this instance.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _DCSCImportEvents_EventProvider
    {
        /// <summary>
        /// Holds a monitor lock on this instance for the whole cleanup and swallows any exception.
        /// If one Unadvise throws, the remaining sinks are not unadvised and ReleaseComObject is
        /// not reached.
        /// </summary>
        public void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // When Init never ran, the connection point is null and the method does nothing.
                if (m_ConnectionPoint != null)
                {
                    foreach (_DCSCImportEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // Decrements the runtime callable wrapper's reference count on the connection
                    // point.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even after a swallowed exception, so the lock is always released.
                System.Threading.Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Dispatch-only events interface with no members declared.
    /// </summary>
    [ComImport]
    [Guid("B087CB90-25CC-4AC1-991E-A5141D2CE380")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCSCImportEvents
    {
    }

    /// <summary>
    /// Links the events interface to the provider class that implements its .NET event side.
    /// </summary>
    [ComEventInterface(typeof(_DCSCImportEvents), typeof(_DCSCImportEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCSCImportEvents_Event
    {
    }

    /// <summary>
    /// CoClass lets this interface be instantiated, creating GARVANEXImportClass. It shares its
    /// Guid with _DCSCImport.
    /// </summary>
    [ComImport]
    [Guid("0BCCCC29-7EDB-4898-80EC-6BB6FE7748A0")]
    [CoClass(typeof(GARVANEXImportClass))]
    public interface GARVANEXImport : _DCSCImport, _DCSCImportEvents_Event
    {
    }

    /// <summary>
    /// Each member is invoked through IDispatch by its DispId.
    /// </summary>
    [ComImport]
    [Guid("0BCCCC29-7EDB-4898-80EC-6BB6FE7748A0")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCSCImport
    {
        /// <summary>
        /// The file name is passed by ref as a BSTR, whereas ImportFile2 passes it by value.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ImportFile([MarshalAs(UnmanagedType.BStr)] ref string Filename);
        /// <summary>
        /// The return value is marshaled as an SCODE error code, and the data comes back as a
        /// VARIANT through the ref argument.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Error)]
        int GetImportedData([MarshalAs(UnmanagedType.Struct)] ref object Data);
        /// <summary>
        /// DispId -552 is the standard about-box dispatch id.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AboutBox();
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ImportFile2([MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// The imported data is returned directly as a VARIANT instead of through a ref argument.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetImportedData2();
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetHeaderRow();
        /// <summary>
        /// The flag is passed by reference.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool UseHeaders(ref bool bUseHeaders);
    }

    /// <summary>
    /// The creatable coclass. ComSourceInterfaces names its events interface in a null-terminated
    /// list.
    /// </summary>
    [Guid("7EB20BB7-8D83-4161-9393-ACA7CB126267")]
    [ComSourceInterfaces("SylaTo._DCSCImportEvents\x0\x0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    public class GARVANEXImportClass : _DCSCImport, GARVANEXImport, _DCSCImportEvents_Event
    {
        /// <summary>
        /// Each extern member is implemented by the runtime and forwards to the COM object under
        /// the same DispId as the interface.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool ImportFile([MarshalAs(UnmanagedType.BStr)] ref string Filename);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int GetImportedData([MarshalAs(UnmanagedType.Struct)] ref object Data);

        [DispId(-552)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AboutBox();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool ImportFile2([MarshalAs(UnmanagedType.BStr)] string Filename);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object GetImportedData2();

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object GetHeaderRow();

        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool UseHeaders(ref bool bUseHeaders);
    }
}
