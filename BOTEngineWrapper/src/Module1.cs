internal partial class Module1
{
    /// <summary>
    /// EncodePointer and DecodePointer are used in pairs on the exit-list pointers. A stored value
    /// is usable only after it has been decoded.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [System.Security.SecurityCritical()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public unsafe static extern void* DecodePointer(void* Ptr);

    /// <summary>
    /// EncodePointer is the other half of the pair. _initatexit_m and _initatexit_app_domain store
    /// the encoded form of a freshly allocated block, and _atexit_helper encodes both ends again
    /// after each successful append. Within this class, the begin and end statics of the exit lists
    /// are only ever assigned values that came out of this call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical()]
    public unsafe static extern void* EncodePointer(void* Ptr);

    /// <summary>
    /// These statics are marked FixedAddressValueType, so the garbage collector never moves their
    /// storage and native code can keep pointers to them.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static int uninitialized;

    /// <summary>
    /// ResetInitStateD writes default(Progress.State) into this static. The sibling statics
    /// initStateA, initStateB and initStateC each have a matching reset method that does the same.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static CrtImplementationDetails.Progress.State initStateD;

    /// <summary>
    /// ResetInitFlag sets this back to false. That method is the only write to it in the code
    /// shown.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static bool initFlag;

    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static CrtImplementationDetails.Progress.State initStateB;

    /// <summary>
    /// DomainUnload does its work only while this is non-zero. ResetInitializedFlag sets it to 0,
    /// after which a later unload event finds nothing to do.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static int initialized;

    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static CrtImplementationDetails.Progress.State initStateA;

    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static CrtImplementationDetails.Progress.State initStateC;

    /// <summary>
    /// This is the capacity of the app-domain exit list, counted in 4-byte entries.
    /// _initatexit_app_domain sets it to 32 for a 128-byte block. _atexit_helper then grows the
    /// count and the block by matching amounts, so the size times 4 keeps equal to the block
    /// length.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Holds the encoded start of the app-domain exit list's HGlobal block. Once decoded, this is
    /// the address _atexit_helper hands to ReAllocHGlobal, so it must stay the start of that
    /// allocation. Only its encoded value is ever kept here.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Holds the encoded position just past the last registered entry. Right after
    /// _initatexit_app_domain it equals __onexitbegin_app_domain, which means the list holds no
    /// entries. Each append moves it forward by one 4-byte slot.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Holds the raw GCHandle value for the lock object. A null value means no handle is stored,
    /// and GetLockHandle then returns null. SetLockObject clears this field before it calls
    /// StoreLockObject.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal unsafe static void* lockHandle;

    /// <summary>
    /// Counts the outstanding lock references. AddLockReference restarts it at 0 when it has to
    /// create the lock object, then adds one. RemoveLockReference subtracts one and calls
    /// DestroyLockObject when the count reaches 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType()]
    internal static int lockRefCount;

    /// <summary>
    /// SetLastError = true makes the marshaller save the native last-error value right after the
    /// call, where Marshal.GetLastWin32Error can read it. UIntVectorClear and UIntVectorTidy call
    /// ContainerOrphanAll on the object whose storage pointer sits at offset 0, before they move or
    /// free that storage.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ContainerOrphanAll(std._Container_base0* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern std.locale.id* LocaleIdConstruct(std.locale.id* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern void ThrowBadAlloc();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ThrowStdErrorA(sbyte* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int BackupSetInitialize(RBackupSetOperation* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int BackupSetSetOption(RBackupSetOperation* p0, uint p1, void* p2);

    /// <summary>
    /// The BackupSet imports use ThisCall, with the RBackupSetOperation pointer as the object
    /// argument. This one takes an _OldestRBackupSetInfo block, the type whose fields at 0, 8, 16,
    /// 20 and 24 OldestBackupSetInfoConstruct clears.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int BackupSetGetOldestInfo(RBackupSetOperation* p0, RBackupSetOperation._OldestRBackupSetInfo* p1);

    /// <summary>
    /// Takes storage for the object and returns an RBackupSetOperation pointer of the same type.
    /// The other BackupSet imports take a pointer of this type as their first argument.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern RBackupSetOperation* BackupSetOperationConstruct(RBackupSetOperation* p0);

    /// <summary>
    /// These IndexReader entries carry no DllImport attribute. MethodImplOptions.Unmanaged marks
    /// them as native code, and PreserveSig keeps each signature exactly as declared. Int results
    /// therefore come back as plain values and are not turned into exceptions.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void IndexReaderReleaseSourcePaths(IndexReader* p0, _SourcePathArray* p1);

    /// <summary>
    /// Returns a _SourcePathArray pointer, the same type IndexReaderReleaseSourcePaths accepts, so
    /// the array obtained here can be handed back through that call with the same reader.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern _SourcePathArray* IndexReaderGetSourcePaths(IndexReader* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void IndexReaderFindClose(IndexReader* p0, void* p1);

    /// <summary>
    /// bool returns are marshalled as one byte (U1), the size of a native bool, rather than the
    /// default four-byte form.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool IndexReaderFindNext(IndexReader* p0, void* p1, _BOT4_FindData* p2);

    /// <summary>
    /// Takes wide text and a _BOT4_FindData block and returns an untyped void*. That void* has the
    /// same type as the second argument of IndexReaderFindNext and IndexReaderFindClose, which also
    /// take the IndexReader first. The result is a plain pointer, so nothing here tracks its
    /// lifetime.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* IndexReaderFindFirst(IndexReader* p0, char* p1, _BOT4_FindData* p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* IndexReaderGetFirstText(IndexReader* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern char* IndexReaderGetSecondText(IndexReader* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool IndexReaderIsOpen(IndexReader* p0);

    /// <summary>
    /// This is one of three count queries, A, B and C. Each takes only the IndexReader pointer and
    /// returns an unsigned 32-bit value with no status code.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint IndexReaderGetCountA(IndexReader* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint IndexReaderGetCountB(IndexReader* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint IndexReaderGetCountC(IndexReader* p0);

    /// <summary>
    /// IndexReaderOpen has two overloads that differ only in the second argument: a
    /// _SourceIndexPathArray pointer here, and a wide char pointer in the next one. In both, the
    /// trailing bool is marshalled as a single byte and the int result comes back unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int IndexReaderOpen(IndexReader* p0, _SourceIndexPathArray* p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int IndexReaderOpen(IndexReader* p0, char* p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void IndexReaderDestruct(IndexReader* p0);

    /// <summary>
    /// Takes storage for the reader and returns an IndexReader pointer. IndexReaderScalarDelete is
    /// its counterpart here: it calls IndexReaderDestruct and, when bit 0 of its flags is set, the
    /// one-argument delete.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern IndexReader* IndexReaderConstruct(IndexReader* p0);

    /// <summary>
    /// The three std.cd arguments have the layout that StringConstruct, StringSize and
    /// StringDestruct work on, with the size at 16 and the capacity at 20. The bool result is a
    /// single byte.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool ConfigFeaturesQuery(PConfigFeatures* p0, std.cd* p1, std.cd* p2, std.cd* p3);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool ConfigFeaturesCheck(PConfigFeatures* p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ConfigFeaturesDestruct(PConfigFeatures* p0);

    /// <summary>
    /// The constructor takes narrow text as sbyte*. SByteTraitsLength and the sbyte* overload of
    /// StringConstruct measure such text byte by byte, up to the first zero.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern PConfigFeatures* ConfigFeaturesConstruct(PConfigFeatures* p0, sbyte* p1);

    /// <summary>
    /// ThisCall imports take the native object as their first argument. It must point to an object
    /// built by the matching Construct import.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerInit(Caller* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerRelease(Caller* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerExecuteById(Caller* p0, uint p1);

    /// <summary>
    /// The output block is a Caller._ProjectRestoreData. ProjectRestoreDataConstruct zeroes that
    /// block and builds the computer record embedded in it at offset 16, so a block of this type is
    /// large enough to hold a whole tagEntireComputerInf.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectRestoreData(Caller* p0, uint p1, Caller._ProjectRestoreData* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* malloc(uint p0);

    /// <summary>
    /// Caller._ProjectRestoreInfo is the block whose two 64-bit fields, at 0 and 8,
    /// ProjectRestoreInfoConstruct clears.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetRestoreInfo(Caller* p0, Caller._ProjectRestoreInfo* p1);

    /// <summary>
    /// The 64-bit value is passed as ulong. The trailing char travels as a single unsigned 16-bit
    /// unit, so only characters that fit in one UTF-16 unit can be passed there.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectRestoreInfo(Caller* p0, uint p1, ulong p2, Caller._ProjectRestoreInfo* p3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p4);

    /// <summary>
    /// char arguments are passed as unsigned 16-bit values (U2), one UTF-16 unit each.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerDriveCommandA(Caller* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerDriveCommandB(Caller* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p1);

    /// <summary>
    /// PathFunctionA, B and C share one Cdecl shape: two wide char pointers and a uint, with a
    /// one-byte bool result. Under Cdecl the caller removes the arguments from the stack, unlike
    /// the StdCall imports such as GetDriveTypeW.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool PathFunctionA(char* p0, char* p1, uint p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool PathFunctionB(char* p0, char* p1, uint p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool PathFunctionC(char* p0, char* p1, uint p2);

    /// <summary>
    /// The char argument goes across as one UTF-16 unit, such as 'C', and the result is a one-byte
    /// bool.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool CallerCheckDrive(Caller* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p1);

    /// <summary>
    /// Takes a Caller._CreateBootMediaArg, the type whose first 24 bytes
    /// CreateBootMediaArgConstruct fills with six zero ints.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerCreateBootMedia(Caller* p0, Caller._CreateBootMediaArg* p1);

    /// <summary>
    /// Takes the same Caller._BootMediaArray type that CallerGetBootMediaArray takes and
    /// BootMediaArrayConstruct zeroes. Here it is passed as a single pointer, not as the address of
    /// one.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerFreeBootMediaArray(Caller* p0, Caller._BootMediaArray* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetBootMediaArray(Caller* p0, Caller._BootMediaArray* p1);

    /// <summary>
    /// DR_SFR_Index_Info is the block that CopyIndexInfoToNative and CopyIndexInfoFromNative map
    /// field by field. Its layout runs from the index path at 0 to bRet at 17696.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetIndexInfo(Caller* p0, DR_SFR_Index_Info* p1);

    /// <summary>
    /// tagEntireComputerInf is the record that EntireComputerInfConstruct initializes and
    /// CopyEntireComputerInf turns into managed arrays. Its disk records start at offset 8 and are
    /// 28320 bytes apart.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetComputerInfo(Caller* p0, tagEntireComputerInf* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerQueryA(Caller* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerQueryB(Caller* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerQueryById(Caller* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerQueryC(Caller* p0);

    /// <summary>
    /// Takes the address of a Caller._ProjectHistoryList pointer rather than a list, so the caller
    /// passes a pointer to its own pointer variable.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectHistory(Caller* p0, uint p1, Caller._ProjectHistoryList** p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectHistoryRange(Caller* p0, uint p1, uint p2, Caller._ProjectHistoryList** p3);

    /// <summary>
    /// There are two CallerGetProjectHistoryFor overloads. This one takes wide text as its last
    /// argument, and the later one takes a single char marshalled as U2.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectHistoryFor(Caller* p0, uint p1, Caller._ProjectHistoryList** p2, char* p3);

    /// <summary>
    /// GetDriveTypeW uses StdCall, the Win32 API convention in which the callee removes its own
    /// arguments. It takes a wide root path and returns a drive type code.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint GetDriveTypeW(char* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectHistoryFor(Caller* p0, uint p1, Caller._ProjectHistoryList** p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerCreateProject(Caller* p0, Caller._ProjectDesc* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerVerifyTask(Caller* p0, Caller._TaskVerify* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerSetProjectValue(Caller* p0, uint p1, uint p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerRunProject(Caller* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerAddProject(Caller* p0, Caller._ProjectDesc* p1, uint* p2);

    /// <summary>
    /// Caller._ProjectDesc is the block FreeProjectDescStrings walks. It has single string slots at
    /// 28, 32 and 36 and from 741108 to 741120, plus three tables of 32 slots starting at 64, 196
    /// and 328.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectDesc(Caller* p0, uint p1, Caller._ProjectDesc* p2);

    /// <summary>
    /// CallerGetProjectDescAt has two overloads with the same first four arguments. The last
    /// argument is wide text here and a single U2 char in the next one. CallerUpdateProjectDesc is
    /// split the same way.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectDescAt(Caller* p0, uint p1, ulong p2, Caller._ProjectDesc* p3, char* p4);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectDescAt(Caller* p0, uint p1, ulong p2, Caller._ProjectDesc* p3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p4);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerUpdateProjectDesc(Caller* p0, uint p1, Caller._ProjectDesc* p2, char* p3);

    /// <summary>
    /// _wtoi is the CRT conversion from wide text to int. It stops at the first character that
    /// cannot continue a number, and it returns 0 when no digits lead the text.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int _wtoi(char* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static extern bool CallerGetProjectTime(Caller* p0, uint p1, ulong* p2, char* p3, uint p4);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerFreeProjectDesc(Caller* p0, Caller._ProjectDesc* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerUpdateProjectDesc(Caller* p0, uint p1, Caller._ProjectDesc* p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p3);

    /// <summary>
    /// Takes the address of a Caller._Projects pointer. CopyProjects later reads a list through
    /// such an address and then passes that same address to CallerFreeProjects.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjects(Caller* p0, Caller._Projects** p1, char* p2, char* p3, char* p4, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p5);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjects(Caller* p0, Caller._Projects** p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char p3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProjectFolderInfo(Caller* p0, uint p1, ulong p2, Caller._ProjectFolderInfo* p3);

    /// <summary>
    /// Receives the address of the list pointer rather than the list itself, which is exactly the
    /// form CopyProjects passes once it has copied the ids.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerFreeProjects(Caller* p0, Caller._Projects** p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerFreeMediaArray(Caller* p0, Caller._MediaArray* p1);

    /// <summary>
    /// Takes a uint and the address of a Caller._MediaArray pointer. CallerFreeMediaArray, just
    /// above, takes a single pointer of that type.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetMediaArray(Caller* p0, uint p1, Caller._MediaArray** p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetProgress(Caller* p0, uint p1, Caller._ProgressInfo* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void CallerSetCallback(Caller* p0, uint p1, void* p2, void* p3);

    /// <summary>
    /// Caller._TaskCtlCmdData is the type whose two ints at 0 and 4 TaskCtlCmdDataConstruct sets to
    /// zero.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerControlTask(Caller* p0, uint p1, Caller._TaskCtlCmdData* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetStatus(Caller* p0, uint* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int CallerGetStatusFor(Caller* p0, char* p1, uint* p2);

    /// <summary>
    /// Takes storage and a bool marshalled as one byte, and returns a Caller pointer. The ThisCall
    /// Caller imports all take a pointer of this type first.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern Caller* CallerConstruct(Caller* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

    /// <summary>
    /// This is the Win32 call. On entry, p1 holds the buffer size in chars. On success, it holds
    /// the length written, without the terminator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int GetComputerNameW(char* p0, uint* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void FormatValue(ulong* p0, char* p1, int p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ThrowStdErrorB(sbyte* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern sbyte* GetErrorTextA(int p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern sbyte* GetErrorTextB(int p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* @new(uint p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* NewArray(uint p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern int __CxxQueryExceptionSize();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxDetectRethrow(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern std.exception* ExceptionCopyConstruct(std.exception* p0, std.exception* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void DeleteArray(void* p0);

    /// <summary>
    /// memmove takes a byte count and allows the ranges to overlap. wmemmove, CharTraitsMove,
    /// SByteTraitsMove and both UIntCopy overloads call it, each converting its element count to
    /// bytes first where needed.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* memmove(void* p0, void* p1, uint p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern double _hypot(double p0, double p1);

    /// <summary>
    /// ExceptionPtrAssign calls this with the destination as the first argument and the source as
    /// the second, the reverse of the usual source-then-destination reading.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void __ExceptionPtrCopy(void* p0, void* p1);

    /// <summary>
    /// This is the one-argument release used by the Deallocate helpers, UIntVectorTidy and both
    /// ScalarDelete methods. The two-argument overload further down is a separate method with an
    /// empty body.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void delete(void* p0);

    /// <summary>
    /// The exception destructors here, RuntimeErrorDestruct, SystemErrorBaseDestruct,
    /// SystemErrorDestruct, IosFailureDestruct and BadWeakPtrDestruct, each cast their object to
    /// std.exception and forward to this call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void ExceptionDestruct(std.exception* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void free(void* p0);

    /// <summary>
    /// GetEnvironmentVariable wraps this and passes its three arguments through unchanged.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern uint GetEnvironmentVariableW(char* p0, char* p1, uint p2);

    /// <summary>
    /// wcscpy_s copies the text including its terminator. It returns non-zero when the source does
    /// not fit in the given count of chars. CopyIndexInfoToNative and CopyPath260 both pass 260.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int wcscpy_s(char* p0, uint p1, char* p2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern void* _getFiberPtrId();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern void _amsg_exit(int p0);

    /// <summary>
    /// Follows the Win32 contract. nSize counts chars. On success the result is the length without
    /// the terminator. When the buffer is too small, the result is the size needed, terminator
    /// included. A result of 0 means the call failed, for instance because the variable is not set.
    /// </summary>
    internal unsafe static uint GetEnvironmentVariable(char* lpName, char* lpBuffer, uint nSize)
    {
        return GetEnvironmentVariableW(lpName, lpBuffer, nSize);
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern void __security_init_cookie();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern void Sleep(uint p0);

    /// <summary>
    /// NativeExitCallback calls _cexit only while so is set, and clears so right afterwards, so one
    /// exit pass makes at most one call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern void _cexit();

    /// <summary>
    /// Copies through __ExceptionPtrCopy and returns self, so assignments can chain.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal unsafe static std.exception_ptr* ExceptionPtrAssign(std.exception_ptr* self, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(((void*)(self)), ((void*)(_Rhs)));
        return self;
    }

    /// <summary>
    /// Returns the square root of _X squared plus _Y squared, as computed by the CRT _hypot. For
    /// example, 3 and 4 give 5.
    /// </summary>
    internal static double hypot(double _X, double _Y)
    {
        return _hypot(_X, _Y);
    }

    /// <summary>
    /// Counts are in chars, but memmove takes bytes, hence the shift by 1. memmove also copes with
    /// overlapping ranges.
    /// </summary>
    internal unsafe static char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        // Example: 5 chars become 5 << 1 = 10 bytes. The result is memmove's return value, the
        // destination, cast back to char*.
        return ((char*)(memmove(((void*)(_S1)), ((void*)(_S2)), (_N << 1))));
    }

    /// <summary>
    /// A zero count leaves the buffer untouched. Otherwise each char written is 2 bytes.
    /// </summary>
    internal unsafe static char* wmemset(char* _S, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _C, uint _N)
    {
        char* dest = _S;
        if ((0 < _N))
        {
            do 
            {
                *dest = _C;
                // Each pass writes one char and moves on 2 bytes. _N counts down, so a count of 3
                // writes three chars and the loop stops when _N reaches 0.
                dest = ((char*)(((nint)(dest) + 2)));
                _N = (_N - 1);
            }
            while ((_N > 0));
        }
        // Returns the start of the filled range, not the position after the last char written.
        return _S;
    }

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    internal static extern void terminate();

    /// <summary>
    /// Placement form: returns _Where unchanged and allocates nothing. The two-pointer delete below
    /// is its matching no-op.
    /// </summary>
    internal unsafe static void* @new(uint __unnamed000, void* _Where)
    {
        return _Where;
    }

    internal unsafe static void delete(void* A_0, void* A_1)
    {
    }

    /// <summary>
    /// Counts wide chars before the terminator by halving the byte distance: "ab" spans 4 bytes,
    /// giving a length of 2. An empty string returns 0 without stepping.
    /// </summary>
    internal unsafe static uint CharTraitsLength(char* _First)
    {
        // _First must point at readable text, because it is dereferenced before any check, so null
        // is not accepted.
        if ((*((ushort*)(_First)) == 0))
        {
            return 0;
        }
        else
        {
            char* cursor = _First;
            do 
            {
                cursor = ((char*)(((nint)(cursor) + 2)));
            }
            while ((*((short*)(cursor)) != 0));
            return ((uint)(((int)(((nint)(cursor)) - ((nint)(_First))) >> 1)));
        }
    }

    /// <summary>
    /// A zero count returns at once without calling memmove.
    /// </summary>
    internal unsafe static char* CharTraitsMove(char* _First1, char* _First2, uint _Count)
    {
        if ((_Count == 0))
        {
            return _First1;
        }
        else
        {
            // Example: 4 chars are moved as 4 << 1 = 8 bytes, and the destination that memmove
            // returns is passed back to the caller.
            return ((char*)(memmove(((void*)(_First1)), ((void*)(_First2)), (_Count << 1))));
        }
    }
    
    /// <summary>
    /// Uses the same fill loop as wmemset, but counts down in a separate variable, so _Count keeps
    /// its value. It returns _First. A count of 0 writes nothing.
    /// </summary>
    internal unsafe static char* CharTraitsAssign(char* _First, uint _Count, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _Ch)
    {
        uint remaining = _Count;
        char* dest = _First;
        if ((0 < _Count))
        {
            do 
            {
                *dest = _Ch;
                dest = ((char*)(((nint)(dest) + 2)));
                remaining = (remaining - 1);
            }
            while ((remaining > 0));
        }
        return _First;
    }

    internal unsafe static void CharTraitsAssign(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// The narrow counterpart of CharTraitsLength: the byte distance is the length with no halving,
    /// so "abc" gives 3. An empty string returns 0. _First must not be null, because it is read
    /// first.
    /// </summary>
    internal unsafe static uint SByteTraitsLength(sbyte* _First)
    {
        if ((*_First == 0))
        {
            return 0;
        }
        else
        {
            sbyte* cursor = _First;
            do 
            {
                cursor = ((sbyte*)(((nint)(cursor) + 1)));
            }
            while ((*cursor != 0));
            return ((uint)(((int)(((nint)(cursor)) - ((nint)(_First))))));
        }
    }

    /// <summary>
    /// Here _Count is already in bytes, so it goes to memmove without a shift. A count of 0 returns
    /// _First1 without calling memmove.
    /// </summary>
    internal unsafe static sbyte* SByteTraitsMove(sbyte* _First1, sbyte* _First2, uint _Count)
    {
        if ((_Count == 0))
        {
            return _First1;
        }
        else
        {
            return ((sbyte*)(memmove(((void*)(_First1)), ((void*)(_First2)), _Count)));
        }
    }

    internal unsafe static void SByteTraitsAssign(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// The body is empty, so adopting a container records nothing. This matches
    /// IteratorGetContainer, which returns null.
    /// </summary>
    internal unsafe static void IteratorAdopt(std._Iterator_base0* self, void* A_0)
    {
    }

    internal unsafe static std._Container_base0* IteratorGetContainer(std._Iterator_base0* self)
    {
        return null;
    }

    /// <summary>
    /// Copies the parent's first word into the iterator. A null parent leaves the iterator
    /// unchanged.
    /// </summary>
    internal unsafe static void Iterator12Adopt(std._Iterator_base12* self, std._Container_base12* _Parent)
    {
        if ((_Parent != null))
        {
            *((int*)(self)) = *((int*)(_Parent));
        }
    }
    
    /// <summary>
    /// Copies nothing from other and returns self, so the assignment leaves the object exactly as
    /// it was. AssignCp and BotLogAssign behave the same way.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal unsafe static std.cc* AssignCc(std.cc* self, std.cc* other)
    {
        return self;
    }

    /// <summary>
    /// Casts self to std.exception without adding an offset, so the exception part must begin at
    /// offset 0 of the runtime_error object.
    /// </summary>
    internal unsafe static void RuntimeErrorDestruct(std.runtime_error* self)
    {
        ExceptionDestruct(((std.exception*)(self)));
    }

    /// <summary>
    /// Categories are compared by address, so two categories are equal only when they are the same
    /// instance.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool ErrorCategoryEquals(std.error_category* self, std.error_category* _Right)
    {
        return (self == _Right);
    }

    internal unsafe static int ErrorCodeValue(std.error_code* self)
    {
        return *((int*)(self));
    }

    /// <summary>
    /// An error code holds its int value at 0 and its category pointer at 4.
    /// </summary>
    internal unsafe static std.error_category* ErrorCodeCategory(std.error_code* self)
    {
        return *((std.error_category**)(((nint)(self) + 4)));
    }

    /// <summary>
    /// Writes the two-field layout used by error codes, the value at 0 and the category pointer at
    /// 4, and returns self so that construction can be chained.
    /// </summary>
    internal unsafe static std.error_condition* ErrorConditionConstruct(std.error_condition* self, int _Val, std.error_category* _Cat)
    {
        *((int*)(self)) = _Val;
        *(((std.error_category**)(((nint)(self) + 4)))) = _Cat;
        return self;
    }

    internal unsafe static int ErrorConditionValue(std.error_condition* self)
    {
        return *((int*)(self));
    }

    internal unsafe static std.error_category* ErrorConditionCategory(std.error_condition* self)
    {
        return *((std.error_category**)(((nint)(self) + 4)));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool ErrorConditionEquals(std.error_condition* self, std.error_condition* _Right)
    {
        // Compares the category word first, then the value. Both must match.
        return ((*((int*)(((nint)(self) + 4))) == *((int*)(((nint)(_Right) + 4)))) 
                    && ((*((int*)(self))) == (*((int*)(_Right)))));
    }

    /// <summary>
    /// Builds the condition in caller storage: result receives _Errval at 0 and self at 4, and
    /// result is returned. Example: category C with value 5 gives the pair 5 and C.
    /// </summary>
    internal unsafe static std.error_condition* ErrorCategoryDefaultCondition(std.error_category* self, std.error_condition* result, int _Errval)
    {
        *((int*)(result)) = _Errval;
        *(((std.error_category**)(((nint)(result) + 4)))) = self;
        return result;
    }

    /// <summary>
    /// True only when _Code carries this very category and the given value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool ErrorCategoryEquivalent(std.error_category* self, std.error_code* _Code, int _Errval)
    {
        return ((self == *(((std.error_category**)(((nint)(_Code) + 4))))) 
                && ((*((int*)(_Code))) == _Errval));
    }

    /// <summary>
    /// Forwards the same way as RuntimeErrorDestruct. SystemErrorDestruct and IosFailureDestruct
    /// below do likewise, and each relies on the exception part sitting at offset 0.
    /// </summary>
    internal unsafe static void SystemErrorBaseDestruct(std._System_error* self)
    {
        ExceptionDestruct(((std.exception*)(self)));
    }

    internal unsafe static void SystemErrorDestruct(std.system_error* self)
    {
        ExceptionDestruct(((std.exception*)(self)));
    }

    internal unsafe static void IosFailureDestruct(std.ios_base.failure* self)
    {
        ExceptionDestruct(((std.exception*)(self)));
    }

    /// <summary>
    /// Writes nothing and returns self.
    /// </summary>
    internal unsafe static std._Ignore* IgnoreConstruct(std._Ignore* self)
    {
        return self;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal unsafe static std.cp* AssignCp(std.cp* self, std.cp* other)
    {
        return self;
    }

    /// <summary>
    /// Forwards to ExceptionDestruct in the same way as the std exception destructors above.
    /// </summary>
    internal unsafe static void BadWeakPtrDestruct(boost.bad_weak_ptr* self)
    {
        ExceptionDestruct(((std.exception*)(self)));
    }

    /// <summary>
    /// Initializes a disk record in order: index and partition count zeroed, then every partition
    /// slot, then the trailing size and flag fields.
    /// </summary>
    internal unsafe static tagDiskInf* DiskInfConstruct(tagDiskInf* self)
    {
        *((int*)(self)) = 0;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        int remaining;
        // part begins right after the two 4-byte header fields and advances by the 1088-byte slot
        // size. PartInfConstruct runs on each slot in place, in order from the first slot to the
        // last.
        tagPartInf* part = ((tagPartInf*)(((nint)(self) + 8)));
        // Counting down from 25 while remaining >= 0 runs 26 times. So 26 partition slots of 1088
        // bytes fill 8 + 26 * 1088 = 28296 bytes, which is where the used-bytes field begins.
        remaining = 25;
        do 
        {
            PartInfConstruct(part);
            part = ((tagPartInf*)(((nint)(part) + 1088)));
            remaining = (remaining - 1);
        }
        while ((remaining >= 0));
        *(((ulong*)(((nint)(self) + 28296)))) = 0;
        *(((ulong*)(((nint)(self) + 28304)))) = 0;
        *(((sbyte*)(((nint)(self) + 28312)))) = 0;
        *(((uint*)(((nint)(self) + 28316)))) = 0;
        // CopyEntireComputerInf reads the four fields written just above as used bytes (28296),
        // total bytes (28304), the selected flag (28312) and nIVRDestIndex (28316). The last of
        // these ends at 28320, the stride between disk records.
        return self;
    }

    internal unsafe static tagEntireComputerInf* EntireComputerInfConstruct(tagEntireComputerInf* self)
    {
        *((int*)(self)) = 0;
        int remaining;
        // Only the disk count at 0 is cleared before the records. The first disk record starts at
        // 8, the same base CopyEntireComputerInf uses.
        tagDiskInf* disk = ((tagDiskInf*)(((nint)(self) + 8)));
        // Also 26 passes. 26 disk records of 28320 bytes starting at 8 end at 8 + 26 * 28320 =
        // 736328, the first total field.
        remaining = 25;
        do 
        {
            DiskInfConstruct(disk);
            disk = ((tagDiskInf*)(((nint)(disk) + 28320)));
            remaining = (remaining - 1);
        }
        while ((remaining >= 0));
        *(((ulong*)(((nint)(self) + 736328)))) = 0;
        *(((ulong*)(((nint)(self) + 736336)))) = 0;
        *(((sbyte*)(((nint)(self) + 736344)))) = 0;
        // The backup and restore records are constructed in place after the totals. Their starts,
        // 736352 and 738480, leave 2128 bytes for the backup record, and the restore record has to
        // end before the flag at 740096.
        BackupInfConstruct(((tagBackupInf*)(((nint)(self) + 736352))));
        RestoreInfConstruct(((tagRestoreInf*)(((nint)(self) + 738480))));
        *(((sbyte*)(((nint)(self) + 740096)))) = 0;
        // The flag at 740096 is the last byte written. ProjectRestoreDataConstruct embeds this
        // record at offset 16, so in that block the flag lands at 740112, before the ints at
        // 740120.
        return self;
    }

    /// <summary>
    /// Clears the two 4-byte fields at 0 and 4. Nothing beyond byte 8 is written.
    /// </summary>
    internal unsafe static Caller._TaskCtlCmdData* TaskCtlCmdDataConstruct(Caller._TaskCtlCmdData* self)
    {
        *((int*)(self)) = 0;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        return self;
    }

    /// <summary>
    /// Clears the 64-bit value at 256 and the first char of the text at 0, so the text reads as
    /// empty.
    /// </summary>
    internal unsafe static Caller._IrPointInfo* IrPointInfoConstruct(Caller._IrPointInfo* self)
    {
        *(((ulong*)(((nint)(self) + 256)))) = 0;
        *(((short*)(self))) = 0;
        return self;
    }

    /// <summary>
    /// The layout is packed: a ushort sits at 13, and a wide text field at 15 has its 64-bit
    /// neighbour 256 bytes later, at 271. Only the first char of the text is cleared, which makes
    /// it read as empty.
    /// </summary>
    internal unsafe static Caller._ProjectHistory* ProjectHistoryConstruct(Caller._ProjectHistory* self)
    {
        *(((ulong*)(self))) = 0;
        *(((uint*)(((nint)(self) + 8)))) = 0;
        *(((sbyte*)(((nint)(self) + 12)))) = 0;
        *(((ushort*)(((nint)(self) + 13)))) = 0;
        *(((ulong*)(((nint)(self) + 15 + 256)))) = 0;
        *(((ushort*)(((nint)(self) + 15)))) = 0;
        return self;
    }

    /// <summary>
    /// Clears only the first 2 bytes and returns self. Nothing else in the block is written.
    /// </summary>
    internal unsafe static Caller._ProjectFolderInfo* ProjectFolderInfoConstruct(Caller._ProjectFolderInfo* self)
    {
        *(((ushort*)(self))) = 0;
        return self;
    }

    /// <summary>
    /// Clears the 64-bit fields at 0 and 8. The first is written as signed and the second as
    /// unsigned, both with zero.
    /// </summary>
    internal unsafe static Caller._ProjectRestoreInfo* ProjectRestoreInfoConstruct(Caller._ProjectRestoreInfo* self)
    {
        *(((long*)(self))) = 0;
        *(((ulong*)(((nint)(self) + 8)))) = 0;
        return self;
    }

    internal unsafe static Caller._ProjectRestoreData* ProjectRestoreDataConstruct(Caller._ProjectRestoreData* self)
    {
        *(((long*)(self))) = 0;
        *(((int*)(((nint)(self) + 8)))) = 0;
        // The computer info is embedded at offset 16. The two ints after it sit at 740120 and
        // 740124.
        EntireComputerInfConstruct(((tagEntireComputerInf*)(((nint)(self) + 16))));
        *(((int*)(((nint)(self) + 740120)))) = 0;
        *(((int*)(((nint)(self) + 740124)))) = 0;
        return self;
    }

    /// <summary>
    /// Clears the two ints at 0 and 4 and returns self.
    /// </summary>
    internal unsafe static Caller._BootMediaArray* BootMediaArrayConstruct(Caller._BootMediaArray* self)
    {
        *((int*)(self)) = 0;
        *(((int*)(((nint)(self) + 4)))) = 0;
        return self;
    }

    /// <summary>
    /// Clears six consecutive ints, bytes 0 to 23, and returns self.
    /// </summary>
    internal unsafe static Caller._CreateBootMediaArg* CreateBootMediaArgConstruct(Caller._CreateBootMediaArg* self)
    {
        *((int*)(self)) = 0;
        *(((int*)(((nint)(self) + 4)))) = 0;
        *(((int*)(((nint)(self) + 8)))) = 0;
        *(((int*)(((nint)(self) + 12)))) = 0;
        *(((int*)(((nint)(self) + 16)))) = 0;
        *(((int*)(((nint)(self) + 20)))) = 0;
        return self;
    }

    /// <summary>
    /// The 64-bit field is at 8, which leaves 4 padding bytes after the first int that are not
    /// written.
    /// </summary>
    internal unsafe static RBackupSetOperation._OldestRBackupSetInfo* OldestBackupSetInfoConstruct(RBackupSetOperation._OldestRBackupSetInfo* self)
    {
        *((int*)(self)) = 0;
        *(((ulong*)(((nint)(self) + 8)))) = 0;
        *(((int*)(((nint)(self) + 16)))) = 0;
        *(((int*)(((nint)(self) + 20)))) = 0;
        *(((int*)(((nint)(self) + 24)))) = 0;
        return self;
    }

    /// <summary>
    /// Writes nothing and returns self, like AssignCc.
    /// </summary>
    internal unsafe static BOTLog* BotLogAssign(BOTLog* self, BOTLog* other)
    {
        return self;
    }
    
    /// <summary>
    /// Frees the strings a project description holds: seven single pointers and three tables of 32
    /// pointers each. Every non-zero slot is released with FreeHGlobal, so each one must come from
    /// the HGlobal allocator. Zero slots are skipped.
    /// </summary>
    internal unsafe static void
    FreeProjectDescStrings(Caller._ProjectDesc* prjData) {
        // The listed order does not matter, since each slot is freed on its own. Three slots lie
        // near the start, at 28, 32 and 36. Four lie 4 bytes apart, from 741108 to 741120.
        int[] stringOffsets = { 32, 28, 36, 741108, 741112, 741116, 741120 };
        foreach (int offset in stringOffsets) {
            // Slots are 32-bit values turned straight into pointers, so this layout assumes a
            // 32-bit process.
            uint block = *((uint*)(((nint)(prjData) + offset)));
            if ((0u != block)) {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(((void*)(block))));
            }
        }
        // Each table holds 32 slots of 4 bytes. The first starts at 64 and ends at 192, the second
        // runs from 196 to 324, and the third starts at 328.
        int[] arrayOffsets = { 64, 196, 328 };
        // The do-while runs exactly 32 times per table because remaining starts at 32, so 96 table
        // slots are checked in all, on top of the seven single slots.
        foreach (int arrayOffset in arrayOffsets) {
            uint* entry = ((uint*)(((nint)(prjData) + arrayOffset)));
            uint remaining = 32;
            do {
                uint block = *entry;
                if ((0u != block)) {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(((void*)(block))));
                }
                // Slots keep their values after they are freed, so a given description must pass
                // through this method only once.
                entry = ((uint*)(((nint)(entry) + 4)));
                remaining = (remaining - 1);
            }
            while ((remaining > 0));
        }
    }
    
    /// <summary>
    /// Copies the engine's project id list into projects, then frees the native list. Returns 0 on
    /// success. Returns -1 when the outer or inner pointer is null, and in that case projects is
    /// left as it was.
    /// </summary>
    internal unsafe static int
    CopyProjects(ref BOTEngineWrapper.Projects_Interop projects, Caller._Projects** ptrToProjectsRaw, Caller* caller) {
        if ((ptrToProjectsRaw != null)) {
            Caller._Projects* rawProjects = *ptrToProjectsRaw;
            if ((rawProjects != null)) {
                // The native list is a count followed directly by that many 4-byte ids, so id i is
                // at offset 4 + 4 * i.
                int count = *((int*)(rawProjects));
                // A count of 0 yields an empty array and a prjCount of 0. A negative count makes
                // this allocation throw before the native list is freed.
                uint[] projectIds = new uint[count];
                // Example: a count of 3 copies the ids at offsets 4, 8 and 12 into projectIds[0],
                // [1] and [2].
                int index = 0;
                if ((0 < count)) {
                    uint* idCursor = ((uint*)(((nint)(rawProjects) + 4)));
                    do {
                        projectIds[index] = *idCursor;
                        index = (index + 1);
                        idCursor = ((uint*)(((nint)(idCursor) + 4)));
                    }
                    while ((index < count));
                }
                // The managed fields are set only after the copy loop has finished, so projects
                // stays unchanged if the array allocation throws.
                projects.projectIdArray = projectIds;
                projects.prjCount = ((uint)(count));
                // The free comes only after every id has been copied into the managed array, since
                // the ids live inside the block being released.
                CallerFreeProjects(caller, ptrToProjectsRaw);
                return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Copies disk and partition details into managed arrays sized from the native counts. Disk
    /// records are 28320 bytes apart, starting at offset 8. Partition records are 1088 bytes apart,
    /// starting 8 bytes into each disk record.
    /// </summary>
    internal unsafe static void CopyEntireComputerInf(tagEntireComputerInf* volsInfo, ref BOTEngineWrapper.EntireComputerInf_Interop volsInfo_cs) {
        volsInfo_cs.nDiskCount = *((int*)(volsInfo));
        volsInfo_cs.nPCUsedTotalBytes = (ulong)(*((long*)(((nint)(volsInfo) + 736328))));
        volsInfo_cs.nPCTotalBytes = (ulong)(*((long*)(((nint)(volsInfo) + 736336))));
        volsInfo_cs.bSelected = *((byte*)(((nint)(volsInfo) + 736344))) != 0;
        // The disk array is sized from the raw count at 0. A count of 0 gives an empty array and
        // skips the loop. Counts are expected to stay within the 26 disk records that the block
        // holds.
        volsInfo_cs.arrDiskInf = new BOTEngineWrapper.DiskInf_Interop[*((int*)(volsInfo))];
        // disk points at the used-bytes field, 28296 bytes into the first disk record (8 + 28296 =
        // 28304). The negative offsets reach back to the disk index at 0 and the partition count
        // at 4 of that same record.
        byte* disk = ((byte*)(((nint)(volsInfo) + 28304)));
        int diskIndex = 0;
        if ((0 < *((int*)(volsInfo)))) {
            do {
                // Example: for the second disk, disk is 28304 + 28320 = 56624, so disk - 28296 =
                // 28328. That is 8 + 28320, the start of that record, where its index is read.
                volsInfo_cs.arrDiskInf[diskIndex].nDiskIndex = *((int*)(disk - 28296));
                volsInfo_cs.arrDiskInf[diskIndex].nPartCount = *((int*)(disk - 28292));
                volsInfo_cs.arrDiskInf[diskIndex].nDiskUsedTotalBytes = (ulong)(*((long*)(disk)));
                volsInfo_cs.arrDiskInf[diskIndex].nDiskTotalBytes = (ulong)(*((long*)(disk + 8)));
                volsInfo_cs.arrDiskInf[diskIndex].bSelected = *(disk + 16) != 0;
                volsInfo_cs.arrDiskInf[diskIndex].nIVRDestIndex = *((int*)(disk + 20));
                // A partition count of 0 gives an empty array. Counts are expected to stay within
                // the 26 partition slots a disk record holds.
                volsInfo_cs.arrDiskInf[diskIndex].arrPartInf = new BOTEngineWrapper.PartInf_Interop[*((int*)(disk - 28292))];
                int partIndex = 0;
                if ((0 < *((int*)(disk - 28292)))) {
                    // part starts 4 bytes into the first partition record, that is, disk record +
                    // 12. So part - 4 is the partition index, part itself is the drive letter and
                    // part + 2 is the label.
                    byte* part = disk - 28284;
                    do {
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].nPartIndex = *((int*)(part - 4));
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].chDriveLetter = *((ushort*)(part));
                        // Measured from the start of the partition record, the numeric fields sit
                        // at 528, 536 and 544. fsType follows at 552 and the item data at 556,
                        // then the last-part and hidden flags at 560 and 561.
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].nPartOffset = (ulong)(*((long*)(part + 524)));
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].nPartUsedBytes = (ulong)(*((long*)(part + 532)));
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].nPartTotalBytes = (ulong)(*((long*)(part + 540)));
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].fsType = (uint)(*((int*)(part + 548)));
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].dwItemData = (uint)(*((int*)(part + 552)));
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].bIsLastPart = *(part + 556) != 0;
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].bIsHidden = *(part + 557) != 0;
                        // Both strings are read up to their first zero char. Within the partition
                        // record, VolSetGuid sits at 562 and the label at 6.
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].VolSetGuid = new string(((char*)(part + 558)));
                        // The selected flag is at offset 1082 of the 1088-byte partition record,
                        // which is part + 1078.
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].bSelected = *(part + 1078) != 0;
                        volsInfo_cs.arrDiskInf[diskIndex].arrPartInf[partIndex].szDriveLabel = new string(((char*)(part + 2)));
                        partIndex = (partIndex + 1);
                        // Example: for the first disk, part starts at 20 in the block, and for the
                        // second partition it is 20 + 1088 = 1108.
                        part = part + 1088;
                    }
                    while ((partIndex < *((int*)(disk - 28292))));
                }
                diskIndex = (diskIndex + 1);
                // Each disk pass adds one record stride to disk, and the partition loop for the
                // next record starts again from disk - 28284.
                disk = disk + 28320;
            }
            while ((diskIndex < *((int*)(volsInfo))));
        }
    }

    /// <summary>
    /// Writes the managed index info into the native block. The index path is at 0 and the new path
    /// at 520, each 260 wide chars. The backup time is at 1040, the incremental flag at 1048 and
    /// the count at 1052. The two incremental path arrays start at 1056 and 9376, and bRet sits at
    /// 17696.
    /// </summary>
    internal unsafe static void CopyIndexInfoToNative(DR_SFR_Index_Info* index_info, ref BOTEngineWrapper.DR_SFR_Index_Info_Interop index_info_cs) {
        // StringToHGlobalUni makes a terminated UTF-16 copy in unmanaged memory. indexPath must
        // not be null, because for null the call returns a zero pointer instead of text.
        System.IntPtr indexPathBuffer = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(index_info_cs.indexPath);
        char* indexPath = ((char*)(indexPathBuffer.ToPointer()));
        // wcscpy_s copies at most 260 chars including the terminator, which is the size of each
        // native path field. The temporary HGlobal copy is freed straight after, so the native
        // block keeps its own copy of the text.
        wcscpy_s(((char*)(index_info)), 260u, indexPath);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(((void*)(indexPath))));
        *((long*)(((nint)(index_info) + 1040))) = ((long)(index_info_cs.backup_time));
        // newPath follows the same pattern, copied, truncated to the field and freed, into the
        // field at 520.
        System.IntPtr newPathBuffer = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(index_info_cs.newPath);
        char* newPath = ((char*)(newPathBuffer.ToPointer()));
        wcscpy_s(((char*)(((nint)(index_info) + 520))), 260u, newPath);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(((void*)(newPath))));
        *((bool*)(((nint)(index_info) + 1048))) = index_info_cs.is_incremental;
        // The count goes into the native block before the loop, and the loop condition then reads
        // it back from 1052, so the two agree. inc_count must not exceed 16, the slot count of
        // each native array.
        int incCount = index_info_cs.inc_count;
        *((int*)(((nint)(index_info) + 1052))) = incCount;
        int index = 0;
        // indexPathInc and newPathInc must each hold at least inc_count strings. Each native array
        // has 16 slots of 520 bytes: 1056 + 16 * 520 reaches exactly 9376, and 9376 + 16 * 520
        // reaches 17696.
        if ((0 < incCount)) {
            // newPathInc walks the second array, and the matching first-array entry lies 8320
            // bytes back. Example: entry 1 is at 9896 and its partner at 1576.
            byte* newPathInc = ((byte*)(((nint)(index_info) + 9376)));
            do {
                System.IntPtr indexPathIncBuffer = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(index_info_cs.indexPathInc[index]);
                char* indexPathInc = ((char*)(indexPathIncBuffer.ToPointer()));
                wcscpy_s(((char*)(newPathInc - 8320)), 260u, indexPathInc);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(((void*)(indexPathInc))));
                System.IntPtr newPathIncBuffer = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(index_info_cs.newPathInc[index]);
                char* newPathIncText = ((char*)(newPathIncBuffer.ToPointer()));
                wcscpy_s(((char*)(newPathInc)), 260u, newPathIncText);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr(((void*)(newPathIncText))));
                index = (index + 1);
                // Both array positions advance together by 520 bytes, one 260-char slot.
                newPathInc = newPathInc + 520;
            }
            while ((index < *((int*)(((nint)(index_info) + 1052)))));
        }
        *((bool*)(((nint)(index_info) + 17696))) = index_info_cs.bRet;
    }

    /// <summary>
    /// Reverse of CopyIndexInfoToNative over the same offsets. indexPathInc and newPathInc must
    /// already be allocated with at least inc_count entries, because only their elements are
    /// assigned here.
    /// </summary>
    internal unsafe static void CopyIndexInfoFromNative(DR_SFR_Index_Info* index_info, ref BOTEngineWrapper.DR_SFR_Index_Info_Interop index_info_cs) {
        // new string reads up to the first zero char, so each native field must be terminated
        // within its 260 chars.
        index_info_cs.indexPath = new string(((char*)(index_info)));
        // The 64-bit time is read as signed and cast to ulong, which keeps its bit pattern
        // unchanged.
        index_info_cs.backup_time = (ulong)(*((long*)(((nint)(index_info) + 1040))));
        index_info_cs.newPath = new string(((char*)(((nint)(index_info) + 520))));
        // Any non-zero byte counts as true.
        index_info_cs.is_incremental = *((byte*)(((nint)(index_info) + 1048))) != 0;
        // The count read at 1052 decides how many entries are copied. It must be at most 16 and no
        // larger than either managed array.
        int incCount = *((int*)(((nint)(index_info) + 1052)));
        index_info_cs.inc_count = incCount;
        int index = 0;
        if ((0 < incCount)) {
            byte* newPathInc = ((byte*)(((nint)(index_info) + 9376)));
            do {
                // Example: entry 0 reads indexPathInc from 1056 and newPathInc from 9376.
                index_info_cs.indexPathInc[index] = new string(((char*)(newPathInc - 8320)));
                index_info_cs.newPathInc[index] = new string(((char*)(newPathInc)));
                index = (index + 1);
                newPathInc = newPathInc + 520;
            }
            while ((index < index_info_cs.inc_count));
        }
        index_info_cs.bRet = *((byte*)(((nint)(index_info) + 17696))) != 0;
    }
    
    /// <summary>
    /// The destructor always runs. Bit 0 of flags decides whether the memory is also released. Once
    /// it has been deleted, the returned pointer must not be used.
    /// </summary>
    internal unsafe static void* ConfigFeaturesScalarDelete(PConfigFeatures* self, uint flags) {
        ConfigFeaturesDestruct(self);
        if ((0u != ((flags & 1u)))) {
            delete(((void*)(self)));
        }
        return ((void*)(self));
    }

    /// <summary>
    /// Follows the same pattern as ConfigFeaturesScalarDelete. A flags value of 1 runs the
    /// destructor and frees the memory, while 0 only runs the destructor. Either way the returned
    /// pointer is self.
    /// </summary>
    internal unsafe static void* IndexReaderScalarDelete(IndexReader* self, uint flags) {
        IndexReaderDestruct(self);
        if ((0u != ((flags & 1u)))) {
            delete(((void*)(self)));
        }
        return ((void*)(self));
    }

    /// <summary>
    /// Zeroes the first word, which is the pointer ErrorInfoPtrGet reads back, so a freshly built
    /// object yields null from it.
    /// </summary>
    internal unsafe static boost.exception_detail.refcount_ptr* ErrorInfoPtrConstruct(boost.exception_detail.refcount_ptr* self) {
        *((int*)(self)) = 0;
        return self;
    }

    /// <summary>
    /// Passes the first word of x to ErrorInfoPtrAdopt instead of writing it into self directly.
    /// </summary>
    internal unsafe static boost.exception_detail.refcount_ptr* ErrorInfoPtrCopyConstruct(boost.exception_detail.refcount_ptr* self, boost.exception_detail.refcount_ptr* x) {
        ErrorInfoPtrAdopt(self, *((int*)(x)));
        return self;
    }

    internal unsafe static boost.exception_detail.error_info_container* ErrorInfoPtrGet(boost.exception_detail.refcount_ptr* self) {
        return *((boost.exception_detail.error_info_container**)(self));
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal unsafe static std.cd* StringConstruct(std.cd* self, std.cd* _Right) {
        *((int*)(((nint)(self) + 16))) = 0;
        *((int*)(((nint)(self) + 20))) = 0;
        // Size and capacity are zeroed before StringTidy runs, so it receives an object whose
        // fields at 16 and 20 are both 0.
        StringTidy(self, false, 0u);
        // StringAssign receives position 0 and count 4294967295, which is uint.MaxValue.
        StringAssign(self, _Right, 0u, 4294967295u);
        return self;
    }

    /// <summary>
    /// _Ptr must not be null, because it is read before any check. The length counts bytes up to
    /// the first zero, so "abc" gives 3.
    /// </summary>
    internal unsafe static std.cd* StringConstruct(std.cd* self, sbyte* _Ptr) {
        uint length;
        *((int*)(((nint)(self) + 16))) = 0;
        *((int*)(((nint)(self) + 20))) = 0;
        StringTidy(self, false, 0u);
        if ((*_Ptr == 0)) {
            length = 0;
        }
        else {
            sbyte* cursor = _Ptr;
            do {
                cursor = ((sbyte*)(((nint)(cursor) + 1)));
            }
            while ((*cursor != 0));
            length = ((uint)(((int)(((nint)(cursor)) - ((nint)(_Ptr))))));
        }
        // The counted StringAssign overload receives the measured length. Example: "abc" is
        // assigned with a length of 3.
        StringAssign(self, _Ptr, length);
        return self;
    }
    
    /// <summary>
    /// StringTidy receives true here, while both constructors pass false.
    /// </summary>
    internal unsafe static void StringDestruct(std.cd* self) {
        StringTidy(self, true, 0u);
    }

    /// <summary>
    /// Uses the same clearing steps as StringConstruct, but for the wide layout, and assigns no
    /// text.
    /// </summary>
    internal unsafe static std.wstring* WStringConstruct(std.wstring* self) {
        *((int*)(((nint)(self) + 16))) = 0;
        *((int*)(((nint)(self) + 20))) = 0;
        WStringTidy(self, false, 0u);
        return self;
    }

    /// <summary>
    /// Same for wide text. The byte distance is halved to give chars: "abc" spans 6 bytes, so the
    /// length is 3.
    /// </summary>
    internal unsafe static std.wstring* WStringConstruct(std.wstring* self, char* _Ptr) {
        uint length;
        *((int*)(((nint)(self) + 16))) = 0;
        *((int*)(((nint)(self) + 20))) = 0;
        WStringTidy(self, false, 0u);
        if ((*((ushort*)(_Ptr)) == 0)) {
            length = 0;
        }
        else {
            char* cursor = _Ptr;
            do {
                cursor = ((char*)(((nint)(cursor) + 2)));
            }
            while ((*((short*)(cursor)) != 0));
            length = ((uint)(((int)(((nint)(cursor)) - ((nint)(_Ptr))) >> 1)));
        }
        WStringAssign(self, _Ptr, length);
        return self;
    }

    internal unsafe static void WStringDestruct(std.wstring* self) {
        WStringTidy(self, true, 0u);
    }
    
    /// <summary>
    /// Measures _Ptr in chars, the same way as WStringConstruct, and forwards to the counted
    /// overload. An empty string forwards a length of 0. _Ptr must not be null.
    /// </summary>
    internal unsafe static std.wstring* WStringAppend(std.wstring* self, char* _Ptr) {
        uint length;
        if ((*((ushort*)(_Ptr)) == 0)) {
            length = 0;
        }
        else {
            char* cursor = _Ptr;
            do {
                cursor = ((char*)(((nint)(cursor) + 2)));
            }
            while ((*((short*)(cursor)) != 0));
            length = ((uint)(((int)(((nint)(cursor)) - ((nint)(_Ptr))) >> 1)));
        }
        return WStringAppend(self, _Ptr, length);
    }
    
    /// <summary>
    /// The begin iterator copies the word pointer from the first word of self and starts at bit 0.
    /// </summary>
    internal unsafe static std._Vb_iterator* VectorBoolBegin(std.dt* self, std._Vb_iterator* result) {
        *((int*)(result)) = *((int*)(self));
        *(((uint*)(((nint)(result) + 4)))) = 0;
        return result;
    }

    /// <summary>
    /// The end iterator is begin advanced by the bit count stored at 12. With 0 bits it equals
    /// begin.
    /// </summary>
    internal unsafe static std._Vb_iterator* VectorBoolEnd(std.dt* self, std._Vb_iterator* result) {
        *((int*)(result)) = *((int*)(self));
        *(((uint*)(((nint)(result) + 4)))) = 0;
        // Example: a bit count of 40 moves the pointer by 40 >> 5 = 1 word, that is 4 bytes, and
        // leaves the position at bit 40 & 31 = 8.
        uint size = *((uint*)(((nint)(self) + 12)));
        if ((0u < size)) {
            BitConstIteratorAdvance(((std._Vb_const_iterator*)(result)), ((int)(size)));
        }
        return result;
    }

    /// <summary>
    /// The reference receives the iterator's word pointer and bit position unchanged.
    /// </summary>
    internal unsafe static std._Vb_reference* BitIteratorDeref(std._Vb_iterator* self, std._Vb_reference* result) {
        *((int*)(result)) = *((int*)(self));
        *(((int*)(((nint)(result) + 4)))) = *((int*)(((nint)(self) + 4)));
        return result;
    }
    
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool BitIteratorNotEquals(std._Vb_const_iterator* self, std._Vb_const_iterator* _Right) {
        // equal is 1 only when both the word pointer and the bit position match, and the method
        // returns the negation of that.
        int equal;
        if (((*((int*)(self)) == *((int*)(_Right))) 
                    && (*((int*)(((nint)(self) + 4))) == *((int*)(((nint)(_Right) + 4)))))) {
            equal = 1;
        }
        else {
            equal = 0;
        }
        return (0 == equal);
    }
    
    /// <summary>
    /// The narrow counterpart of WStringAssign. The length is the byte count up to the first zero,
    /// and then the counted overload runs.
    /// </summary>
    internal unsafe static std.cd* StringAssign(std.cd* self, sbyte* _Ptr) {
        uint length;
        if ((*_Ptr == 0)) {
            length = 0;
        }
        else {
            sbyte* cursor = _Ptr;
            do {
                cursor = ((sbyte*)(((nint)(cursor) + 1)));
            }
            while ((*cursor != 0));
            length = ((uint)(((int)(((nint)(cursor)) - ((nint)(_Ptr))))));
        }
        return StringAssign(self, _Ptr, length);
    }
    
    /// <summary>
    /// Narrow and wide strings both keep their size at 16 and their capacity at 20.
    /// </summary>
    internal unsafe static uint StringSize(std.cd* self) {
        return *((uint*)(((nint)(self) + 16)));
    }
    
    internal unsafe static std.dx* CharAllocatorConstruct(std.dx* self) {
        return self;
    }

    /// <summary>
    /// Clears the size and capacity words at 16 and 20 and returns self. Nothing else is written.
    /// </summary>
    internal unsafe static std.dy* StringValConstruct(std.dy* self, std.dx* allocator) {
        *(((uint*)(((nint)(self) + 16)))) = 0;
        *(((uint*)(((nint)(self) + 20)))) = 0;
        return self;
    }
    
    /// <summary>
    /// Returns result as it was passed, and writes nothing into it.
    /// </summary>
    internal unsafe static std.dz* StringValGetAllocator(std.dy* self, std.dz* result) {
        return result;
    }

    internal unsafe static std.dz* CharAllocatorCopy(std.dz* self, std.dz* result) {
        return result;
    }
    
    /// <summary>
    /// Counts chars up to the first zero char by halving the byte distance, then forwards to the
    /// counted overload.
    /// </summary>
    internal unsafe static std.wstring* WStringAssign(std.wstring* self, char* _Ptr) {
        uint length;
        if ((*((ushort*)(_Ptr)) == 0)) {
            length = 0;
        }
        else {
            char* cursor = _Ptr;
            do {
                cursor = ((char*)(((nint)(cursor) + 2)));
            }
            while ((*((short*)(cursor)) != 0));
            length = ((uint)(((int)(((nint)(cursor)) - ((nint)(_Ptr))) >> 1)));
        }
        return WStringAssign(self, _Ptr, length);
    }

    internal unsafe static uint WStringSize(std.wstring* self) {
        return *((uint*)(((nint)(self) + 16)));
    }

    /// <summary>
    /// Writes _Count copies of _Ch starting at char _Off, without changing the size. The buffer
    /// must have room for _Off + _Count chars. A count of 1 takes a shorter path with the same
    /// effect.
    /// </summary>
    internal unsafe static void WStringFill(std.wstring* self, uint _Off, uint _Count, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char _Ch) {
        char* buffer;
        // Both branches pick the buffer the same way WStringEos does, and the write address is
        // buffer + _Off * 2. For example, _Off 3 lands 6 bytes in.
        if ((_Count == 1)) {
            if ((8 <= *((uint*)(((nint)(self) + 20))))) {
                buffer = *((char**)(self));
            }
            else {
                buffer = ((char*)(self));
            }
            *((char*)(((int)((_Off * 2)) + (nint)(buffer)))) = _Ch;
        }
        else {
            if ((8 <= *((uint*)(((nint)(self) + 20))))) {
                buffer = *((char**)(self));
            }
            else {
                buffer = ((char*)(self));
            }
            uint remaining = _Count;
            char* dest = ((char*)(((int)((_Off * 2)) + (nint)(buffer))));
            // A count of 0 writes nothing.
            if ((0u < _Count)) {
                do {
                    *dest = _Ch;
                    dest = ((char*)(((nint)(dest) + 2)));
                    remaining = (remaining - 1);
                }
                while ((remaining > 0));
            }
        }
    }

    /// <summary>
    /// Sets the size at 16 and writes the terminator right after the last char. The capacity at 20
    /// decides where the chars live. At 8 or more they are in a heap buffer whose pointer is in the
    /// first word. Below 8 they are stored inline in self.
    /// </summary>
    internal unsafe static void WStringEos(std.wstring* self, uint _Newsize) {
        *(((uint*)(((nint)(self) + 16)))) = _Newsize;
        char* buffer;
        // Example: _Newsize 5 puts the zero at bytes 10 and 11 of the buffer, so the buffer needs
        // room for _Newsize + 1 chars.
        if ((8 <= *((uint*)(((nint)(self) + 20))))) {
            buffer = *((char**)(self));
        }
        else {
            buffer = ((char*)(self));
        }
        *((short*)(((int)((_Newsize * 2)) + (nint)(buffer)))) = 0;
    }
    
    internal unsafe static std.ef* WCharAllocatorConstruct(std.ef* self) {
        return self;
    }

    internal unsafe static std.eg* WStringValConstruct(std.eg* self, std.ef* allocator) {
        *(((uint*)(((nint)(self) + 16)))) = 0;
        *(((uint*)(((nint)(self) + 20)))) = 0;
        return self;
    }

    internal unsafe static std.eh* WStringValGetAllocator(std.eg* self, std.eh* result) {
        return result;
    }
    
    /// <summary>
    /// Hands self to UIntVectorTidy, so this object's word storage must use the first, last and end
    /// words at 0, 4 and 8 that UIntVectorTidy clears.
    /// </summary>
    internal unsafe static void VectorBoolDestruct(std._Vb_val* self) {
        UIntVectorTidy(((std.eq*)(self)));
    }

    internal unsafe static std.em* UIntAllocatorConstruct(std.em* self) {
        return self;
    }

    /// <summary>
    /// Copies both words of _Right: the word pointer at 0 and the bit position at 4.
    /// </summary>
    internal unsafe static std._Vb_reference* BitReferenceConstruct(std._Vb_reference* self, std._Vb_iter_base* _Right) {
        *((int*)(self)) = *((int*)(_Right));
        *(((int*)(((nint)(self) + 4)))) = *((int*)(((nint)(_Right) + 4)));
        return self;
    }

    internal unsafe static uint* BitReferenceGetPtr(std._Vb_reference* self) {
        return *((uint**)(self));
    }

    /// <summary>
    /// Single-bit mask for the stored position, 0 to 31. Example: position 5 gives 32.
    /// </summary>
    internal unsafe static uint BitReferenceMask(std._Vb_reference* self) {
        return (1u << *((int*)(((nint)(self) + 4))));
    }
    
    /// <summary>
    /// Moves forward only, since _Off is unsigned. Whole words go into the pointer and the
    /// remainder stays as the bit position.
    /// </summary>
    internal unsafe static void BitIteratorBaseAdvance(std._Vb_iter_base* self, uint _Off) {
        // Example: from bit 7 with _Off 70, bitPos is 77. The pointer moves 77 >> 5 = 2 words,
        // that is 8 bytes, and the bit becomes 77 & 31 = 13.
        uint bitPos = (*((uint*)(((nint)(self) + 4))) + _Off);
        *((int*)(self)) = (*((int*)(self)) + ((int)((bitPos >> 5) << 2)));
        *(((int*)(((nint)(self) + 4)))) = (((int)(bitPos)) & 31);
    }
    
    /// <summary>
    /// Stores _Ptr as the word pointer and starts at bit 0.
    /// </summary>
    internal unsafe static std._Vb_iterator* BitIteratorConstruct(std._Vb_iterator* self, uint* _Ptr, std._Container_base0* _Mypvbool) {
        *((uint**)(self)) = _Ptr;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        return self;
    }

    /// <summary>
    /// Stepping past bit 31 wraps to bit 0 of the next 4-byte word.
    /// </summary>
    internal unsafe static std._Vb_iterator* BitIteratorIncrement(std._Vb_iterator* self) {
        uint bitPos = *((uint*)(((nint)(self) + 4)));
        if ((bitPos < 31)) {
            *(((uint*)(((nint)(self) + 4)))) = (bitPos + 1);
        }
        else {
            *(((uint*)(((nint)(self) + 4)))) = 0;
            *((int*)(self)) = (*((int*)(self)) + 4);
        }
        return self;
    }

    /// <summary>
    /// Forwards a signed offset to BitConstIteratorAdvance, so negative moves work here, unlike
    /// with BitIteratorBaseAdvance.
    /// </summary>
    internal unsafe static std._Vb_iterator* BitIteratorAddAssign(std._Vb_iterator* self, int _Off) {
        BitConstIteratorAdvance(((std._Vb_const_iterator*)(self)), _Off);
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool BitIteratorEquals(std._Vb_const_iterator* self, std._Vb_const_iterator* _Right) {
        int equal;
        if (((*((int*)(self)) == *((int*)(_Right))) 
                    && (*((int*)(((nint)(self) + 4))) == *((int*)(((nint)(_Right) + 4)))))) {
            equal = 1;
        }
        else {
            equal = 0;
        }
        return (0 != equal);
    }

    /// <summary>
    /// Tells whether _Ptr points into the current text, from the first char up to but not including
    /// the char at the size. Narrow text is stored inline while the capacity is below 16.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool StringInside(std.cd* self, sbyte* _Ptr) {
        if ((_Ptr != null)) {
            uint capacity = *((uint*)(((nint)(self) + 20)));
            sbyte* start;
            if ((16 <= capacity)) {
                start = *((sbyte**)(self));
            }
            else {
                start = ((sbyte*)(self));
            }
            if ((((nuint)(_Ptr)) >= ((nuint)(start)))) {
                sbyte* buffer;
                if ((16 <= capacity)) {
                    buffer = *((sbyte**)(self));
                }
                else {
                    buffer = ((sbyte*)(self));
                }
                // Example: with a size of 5 and the text at B, addresses B to B + 4 count as
                // inside and B + 5 does not.
                if ((((nuint)(*((int*)(((nint)(self) + 16))) + (nint)(buffer))) > ((nuint)(_Ptr)))) {
                    return true;
                }
            }
        }
        return false;
    }

    internal unsafe static std.dz* CharAllocatorInit(std.dz* self) {
        return self;
    }
    
    internal unsafe static std.dz* CharAllocatorInit(std.dz* self, std.dx* _Right) {
        return self;
    }

    /// <summary>
    /// Releases _Ptr through the one-argument delete.
    /// </summary>
    internal unsafe static void CharAllocatorDeallocate(std.dz* self, sbyte* _Ptr, uint _Count) {
        delete(((void*)(_Ptr)));
    }

    internal unsafe static std.dx* CharAllocatorCopyConstruct(std.dx* self, std.dx* _Al) {
        return self;
    }

    internal unsafe static std.ec* StringValInit(std.ec* self) {
        *(((uint*)(((nint)(self) + 16)))) = 0;
        *(((uint*)(((nint)(self) + 20)))) = 0;
        return self;
    }

    /// <summary>
    /// Returns 2147483646, which is one less than WCharMaxSize.
    /// </summary>
    internal unsafe static uint WStringMaxSize(std.wstring* self) {
        return 2147483646;
    }
    
    /// <summary>
    /// Wide form of the same test. The inline limit is 8 chars, and the size is doubled to bytes: a
    /// size of 5 covers 10 bytes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool WStringInside(std.wstring* self, char* _Ptr) {
        if ((_Ptr != null)) {
            uint capacity = *((uint*)(((nint)(self) + 20)));
            char* start;
            if ((8 <= capacity)) {
                start = *((char**)(self));
            }
            else {
                start = ((char*)(self));
            }
            if ((((nuint)(_Ptr)) >= ((nuint)(start)))) {
                char* buffer;
                if ((8 <= capacity)) {
                    buffer = *((char**)(self));
                }
                else {
                    buffer = ((char*)(self));
                }
                if ((((nuint)(*((int*)(((nint)(self) + 16))) * 2 + (nint)(buffer))) > ((nuint)(_Ptr)))) {
                    return true;
                }
            }
        }
        return false;
    }

    internal unsafe static std.eh* WCharAllocatorInit(std.eh* self) {
        return self;
    }

    internal unsafe static void WCharAllocatorDeallocate(std.eh* self, char* _Ptr, uint _Count) {
        delete(((void*)(_Ptr)));
    }
    
    internal unsafe static std.ek* WStringValInit(std.ek* self) {
        *(((uint*)(((nint)(self) + 16)))) = 0;
        *(((uint*)(((nint)(self) + 20)))) = 0;
        return self;
    }

    internal unsafe static uint VectorBoolMaxSize(std.dt* self) {
        return uint.MaxValue;
    }
    
    internal unsafe static void BitVectorOrphan(std._Vb_val* self) {
    }

    internal unsafe static void BitVectorTrim(std._Vb_val* self) {
    }

    /// <summary>
    /// Number of 32-bit words needed for _Count bits, rounding up: 33 bits need 2 words, 32 need 1,
    /// and 0 need none.
    /// </summary>
    internal static uint WordCount(uint _Count) {
        return ((_Count + 31u) >> 5);
    }

    /// <summary>
    /// Zeroes the three words at 0, 4 and 8 before UIntVectorConstructN runs, so that call starts
    /// from an empty object.
    /// </summary>
    internal unsafe static std.eq* UIntVectorConstruct(std.eq* self, uint _Count, uint* _Val, std.em* _Al) {
        *((int*)(self)) = 0;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        *(((uint*)(((nint)(self) + 8)))) = 0;
        UIntVectorConstructN(self, _Count, _Val);
        return self;
    }

    internal unsafe static void UIntVectorDestruct(std.eq* self) {
        UIntVectorTidy(self);
    }

    internal unsafe static std._Vector_iterator* UIntVectorBegin(std.eq* self, std._Vector_iterator* result) {
        *((int*)(result)) = *((int*)(self));
        return result;
    }

    /// <summary>
    /// End copies the word at 4, while begin copies the word at 0.
    /// </summary>
    internal unsafe static std._Vector_iterator* UIntVectorEnd(std.eq* self, std._Vector_iterator* result) {
        *((int*)(result)) = *((int*)(((nint)(self) + 4)));
        return result;
    }

    /// <summary>
    /// Element count from the byte distance between last (at 4) and first (at 0). Example: 12 bytes
    /// apart means 3 elements.
    /// </summary>
    internal unsafe static uint UIntVectorSize(std.eq* self) {
        return ((uint)(((*((int*)(((nint)(self) + 4))) - *((int*)(self))) >> 2)));
    }

    /// <summary>
    /// Example: _Pos 3 gives first + 12 bytes. _Pos must be below UIntVectorSize.
    /// </summary>
    internal unsafe static uint* UIntVectorAt(std.eq* self, uint _Pos) {
        return ((uint*)(((int)((_Pos * 4))) + (nint)(*((int*)(self)))));
    }
    
    /// <summary>
    /// _Off is stored as the bit position without masking, so callers must pass a value from 0 to
    /// 31, the range the other bit helpers keep.
    /// </summary>
    internal unsafe static std._Vb_iter_base* BitIteratorBaseConstruct(std._Vb_iter_base* self, uint* _Ptr, uint _Off, std._Container_base0* _Mypvbool) {
        *((uint**)(self)) = _Ptr;
        *(((int*)(((nint)(self) + 4)))) = ((int)(_Off));
        return self;
    }
    
    internal unsafe static std._Vb_const_iterator* BitConstIteratorConstruct(std._Vb_const_iterator* self, uint* _Ptr, std._Container_base0* _Mypvbool) {
        *((uint**)(self)) = _Ptr;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        return self;
    }

    /// <summary>
    /// Takes the same step as BitIteratorIncrement: bit 10 becomes 11, and bit 31 becomes bit 0 of
    /// the next word.
    /// </summary>
    internal unsafe static std._Vb_const_iterator* BitConstIteratorPreIncrement(std._Vb_const_iterator* self) {
        uint bitPos = *((uint*)(((nint)(self) + 4)));
        if ((bitPos < 31)) {
            *(((uint*)(((nint)(self) + 4)))) = (bitPos + 1);
        }
        else {
            *(((uint*)(((nint)(self) + 4)))) = 0;
            *((int*)(self)) = (*((int*)(self)) + 4);
        }
        return self;
    }
    
    /// <summary>
    /// Moves a bit iterator by _Off bits. The word pointer is at 0 and the bit position, 0 to 31,
    /// is at 4. Moving backwards past the start of the current word takes the first branch, so a
    /// negative value is never shifted.
    /// </summary>
    internal unsafe static std._Vb_const_iterator* BitConstIteratorAdvance(std._Vb_const_iterator* self, int _Off) {
        int bitPos;
        uint currentPos = *((uint*)(((nint)(self) + 4)));
        // A backward step that stays inside the current word takes the second branch. From bit 10
        // with _Off -3, bitPos is 7, the pointer moves 0 words and the bit becomes 7.
        if (((_Off < 0) && (currentPos < ((uint)(-_Off))))) {
            // Example: from bit 2 with _Off -40, bitPos is -38. Since -1 - (-38) = 37 and 37 >> 5
            // = 1, the pointer moves back 4 + 4 = 8 bytes, two words. The bit becomes -38 & 31 =
            // 26, because 2 - 40 = -2 * 32 + 26.
            bitPos = (_Off + ((int)(currentPos)));
            *((int*)(self)) = (*((int*)(self)) + (-4 - ((int)((((uint)((-1 - bitPos))) >> 5) << 2))));
            *(((int*)(((nint)(self) + 4)))) = (bitPos & 31);
        }
        else {
            // Example: from bit 30 with _Off 5, bitPos is 35. The pointer moves 35 >> 5 = 1 word
            // (4 bytes) and the bit becomes 3.
            bitPos = (_Off + *((int*)(((nint)(self) + 4))));
            *((int*)(self)) = (*((int*)(self)) + ((int)((((uint)(bitPos)) >> 5) << 2)));
            *(((int*)(((nint)(self) + 4)))) = (bitPos & 31);
        }
        return self;
    }

    internal unsafe static void BitConstIteratorCompat(std._Vb_const_iterator* self, std._Vb_const_iterator* other) {
    }
    
    /// <summary>
    /// Returns 4294967294, which is one less than uint.MaxValue.
    /// </summary>
    internal unsafe static uint StringMaxSize(std.cd* self) {
        return 4294967294;
    }

    internal unsafe static std.dx* CharAllocatorSelect(std.dx* self, std.dx* result) {
        return result;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal unsafe static std.dx* CharAllocatorConstruct(std.dx* self, std.dx* other) {
        return self;
    }

    internal unsafe static void CharAllocatorDeallocateDx(std.dx* self, sbyte* _Ptr, uint __unnamed001) {
        delete(((void*)(_Ptr)));
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal unsafe static std.ef* WCharAllocatorConstruct(std.ef* self, std.ef* other) {
        return self;
    }

    internal unsafe static void WCharAllocatorDeallocateEf(std.ef* self, char* _Ptr, uint __unnamed001) {
        delete(((void*)(_Ptr)));
    }

    /// <summary>
    /// Returns null for a zero count without allocating. Counts up to 2147483647 keep count * 2
    /// bytes within 32 bits: 2147483647 * 2 = 4294967294. A larger count, or a failed allocation,
    /// ends in ThrowBadAlloc.
    /// </summary>
    internal unsafe static char* WCharAllocate(std.eh* self, uint _Count) {
        void* block = null;
        if ((_Count != 0)) {
            if ((_Count <= 2147483647)) {
                // Example: 100 chars request 100 << 1 = 200 bytes.
                block = @new((_Count << 1));
            }
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((char*)(block));
    }

    /// <summary>
    /// Returns the same 2147483647 limit that WCharAllocate checks.
    /// </summary>
    internal unsafe static uint WCharMaxSize(std.eh* self) {
        return 2147483647;
    }

    /// <summary>
    /// Same limit as UIntAllocate: the largest count whose byte size fits in 32 bits.
    /// </summary>
    internal unsafe static uint UIntVectorMaxSize(std.eq* self) {
        return 1073741823;
    }

    /// <summary>
    /// Sets last back to first. The storage and capacity are kept.
    /// </summary>
    internal unsafe static void UIntVectorClear(std.eq* self) {
        // Example: with first at F and last at F + 12, the size drops from 3 to 0 while the end
        // word at 8 stays as it was.
        ContainerOrphanAll(((std._Container_base0*)(self)));
        *((int*)(((nint)(self) + 4))) = *((int*)(self));
    }

    internal unsafe static void UIntVectorDestroyRange(std.eq* self, uint* _First, uint* _Last) {
    }

    /// <summary>
    /// Frees the storage only when the first pointer is set, then zeroes first, last and end. A
    /// second call therefore does nothing.
    /// </summary>
    internal unsafe static void UIntVectorTidy(std.eq* self) {
        if ((*((int*)(self)) != 0)) {
            // ContainerOrphanAll runs before delete releases the block whose address is in the
            // first word.
            ContainerOrphanAll(((std._Container_base0*)(self)));
            delete(*((void**)(self)));
            *((int*)(self)) = 0;
            *(((uint*)(((nint)(self) + 4)))) = 0;
            *(((uint*)(((nint)(self) + 8)))) = 0;
        }
    }

    internal unsafe static std._Vector_alloc* UIntVectorValConstruct(std._Vector_alloc* self, std.em* allocator) {
        *((int*)(self)) = 0;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        *(((uint*)(((nint)(self) + 8)))) = 0;
        return self;
    }

    /// <summary>
    /// Takes the same step as BitConstIteratorPreIncrement, but does not return self.
    /// </summary>
    internal unsafe static void BitConstIteratorIncrement(std._Vb_const_iterator* self) {
        uint bitPos = *((uint*)(((nint)(self) + 4)));
        if ((bitPos < 31)) {
            *(((uint*)(((nint)(self) + 4)))) = (bitPos + 1);
        }
        else {
            *(((uint*)(((nint)(self) + 4)))) = 0;
            *((int*)(self)) = (*((int*)(self)) + 4);
        }
    }

    internal unsafe static std._Vector_iterator* UIntIteratorConstruct(std._Vector_iterator* self, uint* _Parg, std._Container_base0* _Pvector) {
        *((uint**)(self)) = _Parg;
        return self;
    }

    /// <summary>
    /// _Off counts elements, so 2 moves the pointer 8 bytes forward and -2 moves it 8 bytes back.
    /// </summary>
    internal unsafe static std._Vector_iterator* UIntIteratorAddAssign(std._Vector_iterator* self, int _Off) {
        *((int*)(self)) = (*((int*)(self)) + (_Off << 2));
        return self;
    }
    
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool PtrIteratorEquals(std._Vector_const_iterator* self, std._Vector_const_iterator* _Right) {
        return (*((int*)(self)) == *((int*)(_Right)));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool PtrIteratorNotEquals(std._Vector_const_iterator* self, std._Vector_const_iterator* _Right) {
        return (*((int*)(self)) != *((int*)(_Right)));
    }

    /// <summary>
    /// Narrow chars are one byte, so the count is already the byte count and needs no limit check.
    /// </summary>
    internal unsafe static sbyte* CharAllocate(std.dz* self, uint _Count) {
        void* block = null;
        if ((_Count != 0)) {
            // Example: 10 chars request 10 bytes.
            block = @new(_Count);
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((sbyte*)(block));
    }

    internal unsafe static uint CharMaxSize(std.dz* self) {
        return uint.MaxValue;
    }

    internal unsafe static char* WCharAllocateEf(std.ef* self, uint _Count) {
        void* block = null;
        if ((_Count != 0)) {
            if ((_Count <= 2147483647)) {
                block = @new((_Count << 1));
            }
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((char*)(block));
    }

    internal unsafe static uint WCharMaxSizeEf(std.ef* _Al) {
        return 2147483647;
    }

    /// <summary>
    /// Writes _Count copies of *_Pval and returns the address just past them. A count of 0 writes
    /// nothing and returns _Ptr.
    /// </summary>
    internal unsafe static uint* UIntVectorFill(std.eq* self, uint* _Ptr, uint _Count, uint* _Pval) {
        uint remaining = _Count;
        uint* dest = _Ptr;
        if ((0u < _Count)) {
            do {
                *dest = *_Pval;
                remaining = (remaining - 1);
                dest = ((uint*)(((nint)(dest) + 4)));
            }
            while ((remaining > 0));
        }
        // The end is computed from _Ptr rather than from dest, and both agree. For example, _Count
        // 3 from P gives P + 12.
        return ((uint*)(((int)((_Count * 4))) + (nint)(_Ptr)));
    }
    
    internal unsafe static std.ew* UIntVectorGetAllocator(std._Vector_alloc* self, std.ew* result) {
        return result;
    }
    
    internal unsafe static void UIntDeallocate(std.ew* self, uint* _Ptr, uint _Count) {
        delete(((void*)(_Ptr)));
    }

    /// <summary>
    /// Returns the same 1073741823 limit that UIntAllocate checks.
    /// </summary>
    internal unsafe static uint UIntMaxSize(std.ew* self) {
        return 1073741823;
    }

    internal unsafe static std._Vector_val* UIntVectorStorageInit(std._Vector_val* self) {
        *((int*)(self)) = 0;
        *(((uint*)(((nint)(self) + 4)))) = 0;
        *(((uint*)(((nint)(self) + 8)))) = 0;
        return self;
    }

    internal unsafe static std._Vector_const_iterator* PtrIteratorConstruct(std._Vector_const_iterator* self, uint* _Parg, std._Container_base0* _Pvector) {
        *((uint**)(self)) = _Parg;
        return self;
    }

    /// <summary>
    /// _Off counts elements, so it is scaled by 4 bytes.
    /// </summary>
    internal unsafe static std._Vector_const_iterator* PtrIteratorAddAssign(std._Vector_const_iterator* self, int _Off) {
        *((int*)(self)) = (*((int*)(self)) + (_Off << 2));
        return self;
    }
    
    internal unsafe static void PtrIteratorCompat(std._Vector_const_iterator* self, std._Vector_const_iterator* other) {
    }

    internal unsafe static sbyte* CharAllocateDx(std.dx* self, uint _Count) {
        void* block = null;
        if ((_Count != 0)) {
            block = @new(_Count);
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((sbyte*)(block));
    }

    internal unsafe static uint CharMaxSizeDx(std.dx* _Al) {
        return uint.MaxValue;
    }

    internal unsafe static uint WCharMaxSizeB(std.ef* self) {
        return 2147483647;
    }
    
    internal unsafe static std.ew* UIntAllocatorInit(std.ew* self) {
        return self;
    }

    /// <summary>
    /// The limit 1073741823 keeps count * 4 within 32 bits: 1073741823 * 4 = 4294967292.
    /// </summary>
    internal unsafe static uint* UIntAllocate(std.ew* self, uint _Count) {
        void* block = null;
        if ((_Count != 0)) {
            if ((_Count <= 1073741823)) {
                // Example: 10 entries request 10 << 2 = 40 bytes.
                block = @new((_Count << 2));
            }
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((uint*)(block));
    }

    internal unsafe static void UIntDeallocateEz(std.ez* self, uint* _Ptr, uint __unnamed001) {
        delete(((void*)(_Ptr)));
    }

    internal unsafe static uint UIntMaxSizeEz(std.ez* _Al) {
        return 1073741823;
    }

    internal unsafe static uint CharMaxSizeDxB(std.dx* self) {
        return uint.MaxValue;
    }

    internal unsafe static std.ez* UIntAllocatorInitEz(std.ez* self) {
        return self;
    }

    /// <summary>
    /// Follows the same steps and limit as UIntAllocate.
    /// </summary>
    internal unsafe static uint* UIntAllocateEz(std.ez* self, uint _Count) {
        void* block = null;
        if ((_Count != 0)) {
            if ((_Count <= 1073741823)) {
                block = @new((_Count << 2));
            }
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((uint*)(block));
    }

    internal unsafe static uint UIntMaxSizeEzB(std.ez* self) {
        return 1073741823;
    }

    internal unsafe static int CopyPath260(c.fb* _Dest, char* _Source) {
        // wcscpy_s returns 0 on success. _Dest must have room for 260 chars.
        return wcscpy_s(((char*)(_Dest)), 260u, _Source);
    }
    
    /// <summary>
    /// Stores *value into the slot at _Ptr and skips a null slot. If the store throws, the
    /// placement delete runs, and that form frees nothing.
    /// </summary>
    internal unsafe static void CharPtrConstruct(std.dz* self, sbyte** _Ptr, sbyte** value) {
        bool constructed = false;
        sbyte** place = _Ptr;
        try {
            if ((_Ptr != null)) {
                *_Ptr = *value;
            }
            constructed = true;
        }
        finally {
            if ((!constructed)) {
                delete(((void*)(place)), ((void*)(_Ptr)));
            }
        }
    }
    
    internal unsafe static void CharPtrDestroy(std.dz* self, sbyte** _Ptr) {
    }
    
    internal unsafe static sbyte* CharPtrForward(sbyte* _Val) {
        return _Val;
    }
    
    /// <summary>
    /// Uses the same store-and-guard pattern as CharPtrConstruct, for a wide char pointer slot.
    /// </summary>
    internal unsafe static void WCharPtrConstruct(std.eh* self, char** _Ptr, char** value) {
        bool constructed = false;
        char** place = _Ptr;
        try {
            if ((_Ptr != null)) {
                *_Ptr = *value;
            }
            constructed = true;
        }
        finally {
            if ((!constructed)) {
                delete(((void*)(place)), ((void*)(_Ptr)));
            }
        }
    }
    
    internal unsafe static void WCharPtrDestroy(std.eh* self, char** _Ptr) {
    }
    
    internal unsafe static char* WCharPtrForward(char* _Val) {
        return _Val;
    }
    
    internal unsafe static uint* UIntPtrForward(uint* _Val) {
        return _Val;
    }

    /// <summary>
    /// Copies by byte count, (last - first) / 4 * 4. memmove allows the ranges to overlap. Returns
    /// the end of the destination range.
    /// </summary>
    internal unsafe static uint* UIntCopy(uint* _First, uint* _Last, uint* _Dest) {
        // Example: _First at 100 and _Last at 112 give 12 >> 2 = 3 entries. 12 bytes are copied,
        // and _Dest + 12 is returned.
        uint byteCount = ((uint)(((int)(((int)(((nint)(_Last) - ((nint)(_First))) >> 2)) * 4))));
        memmove(((void*)(_Dest)), ((void*)(_First)), byteCount);
        return ((uint*)(((int)(byteCount)) + (nint)(_Dest)));
    }

    internal unsafe static void UIntDestroy(uint* _First, uint* _Last, std.ew* _Al) {
    }

    /// <summary>
    /// Follows the same limit and steps as WCharAllocate, but takes no allocator argument.
    /// </summary>
    internal unsafe static char* WCharAllocateRaw(uint _Count, char* __unnamed001) {
        void* block = null;
        if ((_Count != 0)) {
            if ((_Count <= 2147483647)) {
                block = @new((_Count << 1));
            }
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((char*)(block));
    }
    
    /// <summary>
    /// Performs the same fill as UIntVectorFill but returns nothing.
    /// </summary>
    internal unsafe static void UIntFillConstruct(uint* _First, uint _Count, uint* _Pval, std.ew* _Al) {
        uint remaining = _Count;
        uint* dest = _First;
        if ((0u < _Count)) {
            do {
                *dest = *_Pval;
                remaining = (remaining - 1);
                dest = ((uint*)(((nint)(dest) + 4)));
            }
            while ((remaining > 0));
        }
    }
    
    internal unsafe static sbyte* CharAllocateRaw(uint _Count, sbyte* __unnamed001) {
        void* block = null;
        if ((_Count != 0)) {
            block = @new(_Count);
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((sbyte*)(block));
    }

    internal unsafe static uint* UIntAllocateRaw(uint _Count, uint* __unnamed001) {
        void* block = null;
        if ((_Count != 0)) {
            if ((_Count <= 1073741823)) {
                block = @new((_Count << 2));
            }
            if ((block == null)) {
                ThrowBadAlloc();
                return null;
            }
        }
        return ((uint*)(block));
    }

    internal unsafe static sbyte** CharPtrPtrForward(sbyte** _Arg) {
        return _Arg;
    }

    internal unsafe static void CharPtrConstructDx(std.dx* _Al, sbyte** _Ptr, sbyte** value) {
        bool constructed = false;
        sbyte** place = _Ptr;
        try {
            if ((_Ptr != null)) {
                *_Ptr = *value;
            }
            constructed = true;
        }
        finally {
            if ((!constructed)) {
                delete(((void*)(place)), ((void*)(_Ptr)));
            }
        }
    }

    internal unsafe static void CharPtrDestroyDx(std.dx* _Al, sbyte** _Ptr) {
    }

    internal unsafe static char** WCharPtrPtrForward(char** _Arg) {
        return _Arg;
    }

    internal unsafe static void WCharPtrConstructEf(std.ef* _Al, char** _Ptr, char** value) {
        bool constructed = false;
        char** place = _Ptr;
        try {
            if ((_Ptr != null)) {
                *_Ptr = *value;
            }
            constructed = true;
        }
        finally {
            if ((!constructed)) {
                delete(((void*)(place)), ((void*)(_Ptr)));
            }
        }
    }

    internal unsafe static void WCharPtrDestroyEf(std.ef* _Al, char** _Ptr) {
    }
    
    /// <summary>
    /// Returns a default tag value. The tagged UIntCopy, UIntDestroy and UIntFillConstructTagged
    /// overloads take this tag type as their last parameter.
    /// </summary>
    internal unsafe static std._Scalar_ptr_iterator_tag PointerCategory(uint* first, uint* last) {
        return default(std._Scalar_ptr_iterator_tag);
    }
    
    /// <summary>
    /// Performs the same byte-count copy as the untagged overload, and returns the end of the
    /// destination in the same way.
    /// </summary>
    internal unsafe static uint* UIntCopy(uint* _First, uint* _Last, uint* _Dest, std._Scalar_ptr_iterator_tag __unnamed003) {
        uint byteCount = ((uint)(((int)(((int)(((nint)(_Last) - ((nint)(_First))) >> 2)) * 4))));
        memmove(((void*)(_Dest)), ((void*)(_First)), byteCount);
        return ((uint*)(((int)(byteCount)) + (nint)(_Dest)));
    }
    
    internal unsafe static void UIntDestroy(uint* _First, uint* _Last, std.ew* _Al, std._Scalar_ptr_iterator_tag __unnamed003) {
    }
    
    /// <summary>
    /// Returns null whatever value holds.
    /// </summary>
    internal unsafe static uint* UIntValueTypeTag(uint* value) {
        return null;
    }

    internal unsafe static void UIntFillConstructTagged(uint* _First, uint _Count, uint* _Pval, std.ew* __unnamed003, uint* __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005) {
        uint remaining = _Count;
        uint* dest = _First;
        if ((0u < _Count)) {
            do {
                *dest = *_Pval;
                remaining = (remaining - 1);
                dest = ((uint*)(((nint)(dest) + 4)));
            }
            while ((remaining > 0));
        }
    }
    
    internal unsafe static void CharPtrConstructDxB(std.dx* self, sbyte** _Ptr, sbyte** value) {
        bool constructed = false;
        sbyte** place = _Ptr;
        try {
            if ((_Ptr != null)) {
                *_Ptr = *value;
            }
            constructed = true;
        }
        finally {
            if ((!constructed)) {
                delete(((void*)(place)), ((void*)(_Ptr)));
            }
        }
    }
    
    internal unsafe static void CharPtrDestroyDxB(std.dx* self, sbyte** _Ptr) {
    }
    
    internal unsafe static void WCharPtrConstructEfB(std.ef* self, char** _Ptr, char** value) {
        bool constructed = false;
        char** place = _Ptr;
        try {
            if ((_Ptr != null)) {
                *_Ptr = *value;
            }
            constructed = true;
        }
        finally {
            if ((!constructed)) {
                delete(((void*)(place)), ((void*)(_Ptr)));
            }
        }
    }
    
    internal unsafe static void WCharPtrDestroyEfB(std.ef* self, char** _Ptr) {
    }
    
    /// <summary>
    /// Unlike UIntFillConstruct, this returns the advanced pointer. _Count 2 from P returns P + 8,
    /// and a count of 0 returns _Dest unchanged.
    /// </summary>
    internal unsafe static uint* UIntFill(uint* _Dest, uint _Count, uint* _Val) {
        if ((0u < _Count)) {
            do {
                *_Dest = *_Val;
                _Count = (_Count - 1u);
                _Dest = ((uint*)(((nint)(_Dest) + 4)));
            }
            while ((_Count > 0));
        }
        return _Dest;
    }
    
    /// <summary>
    /// 4294967295, all bits set, marks "not inside DllMain". Any other value is the reason of the
    /// call in progress.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInDllMain() {
        int inDllMain;
        if ((__native_dllmain_reason == 4294967295u)) {
            inDllMain = 0;
        }
        else {
            inDllMain = 1;
        }
        return (0 != inDllMain);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInProcessAttach() {
        // Returns true only for reason 1.
        return (1u == __native_dllmain_reason);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInProcessDetach() {
        // Returns true only for reason 0. The value 4294967295, used outside DllMain, gives false.
        return (0u == __native_dllmain_reason);
    }

    /// <summary>
    /// A reason of 4294967295 means no DllMain call is in progress, which always allows managed
    /// code. Inside DllMain, managed code is allowed only for reasons other than process attach (1)
    /// and process detach (0).
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode() {
        int inDllMain;
        if ((__native_dllmain_reason == 4294967295u)) {
            inDllMain = 0;
        }
        else {
            inDllMain = 1;
        }
        if ((0 == inDllMain)) {
            return true;
        }
        int safe;
        // Example: inside DllMain, reason 2 or 3 gives true, while 0 or 1 gives false.
        if (((1u != __native_dllmain_reason) 
                    && (0u != __native_dllmain_reason))) {
            safe = 1;
        }
        else {
            safe = 0;
        }
        return (0 != safe);
    }

    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException) {
        // Always throws. nestedException is null when Cleanup caught something that does not
        // derive from System.Exception.
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage) {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException) {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// RegisterDomainUnload uses this to add DomainUnload as a handler.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler) {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads a native GUID field by field: a 4-byte value, two 2-byte values, then eight single
    /// bytes. This gives the same value no matter how System.Guid lays out its own fields.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal unsafe static System.Guid ToGuid(_GUID* guid) {
        System.Guid result = new System.Guid(*((uint*)(guid)), *((ushort*)(((nint)(guid) + 4))), *((ushort*)(((nint)(guid) + 6))), *((byte*)(((nint)(guid) + 8))), *((byte*)(((nint)(guid) + 9))), *((byte*)(((nint)(guid) + 10))), *((byte*)(((nint)(guid) + 11))), *((byte*)(((nint)(guid) + 12))), *((byte*)(((nint)(guid) + 13))), *((byte*)(((nint)(guid) + 14))), *((byte*)(((nint)(guid) + 15))));
        return result;
    }

    [System.Security.SecuritySafeCritical()]
    internal unsafe static int KeepAliveCallback(void* cookie) {
        // Always returns 0. The only work done is a GC.KeepAlive call on a boxed constant.
        System.GC.KeepAlive(2147483647);
        return 0;
    }

    /// <summary>
    /// True when either start-up path still has work. The first path applies when afq() holds and
    /// sd is clear. The second applies when afr() holds, sf is clear and the native start-up state
    /// is still at its default.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ShouldInitialize() {
        int needed;
        if (((afq() 
                    && !sd) 
                    || (afr() 
                    && (!sf 
                    && (__native_startup_state == default(__enative_startup_state)))))) {
            needed = 1;
        }
        else {
            needed = 0;
        }
        return (0 != needed);
    }
    
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool StartupFlag() {
        return se;
    }

    internal static void ResetInitializedFlag() {
        // With initialized at 0, DomainUnload skips its work, because it requires a non-zero
        // value.
        initialized = 0;
    }

    internal static void ResetUninitializedFlag() {
        // With uninitialized back at 0, the Interlocked.Exchange in DomainUnload can succeed once
        // more.
        uninitialized = 0;
    }

    internal static void ResetInitFlag() {
        initFlag = false;
    }

    internal static void ResetInitStateA() {
        // ResetInitStateA to ResetInitStateD each write default(Progress.State) into their own
        // static.
        initStateA = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetInitStateB() {
        initStateB = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetInitStateC() {
        initStateC = default(CrtImplementationDetails.Progress.State);
    }

    internal static void ResetInitStateD() {
        initStateD = default(CrtImplementationDetails.Progress.State);
    }

    [System.Security.SecurityCritical()]
    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* self) {
        // The message is stored before afu() runs, so the handle names this phase while afu() is
        // running. LanguageSupportInitialize reads the handle back when it reports a failure.
        GCHandleSetTarget(((gcroot*)(self)), "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        afu();
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static void RegisterDomainUnload(CrtImplementationDetails.LanguageSupport* self) {
        // Same pattern: the message is stored first, then DomainUnload is registered with the
        // module uninitializer.
        GCHandleSetTarget(((gcroot*)(self)), "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new System.EventHandler(DomainUnload));
    }

    [System.Security.SecurityCritical()]
    internal static void AppExitCallback() {
        // DomainUnload and Cleanup both call this right after they decrement AllDomainCount.
        _app_exit_callback();
    }
    
    /// <summary>
    /// Clears the start-up flags after the native exit callback has run. __native_startup_state
    /// returns to its default only when _cexit ran here. ShouldInitialize requires that default
    /// before it starts the native side again.
    /// </summary>
    [System.Security.SecurityCritical()]
    internal unsafe static int NativeExitCallback(void* cookie) {
        _exit_callback();
        // Clearing sd reopens the first path of ShouldInitialize, which requires sd to be clear.
        sd = false;
        if (so) {
            _cexit();
            __native_startup_state = default(__enative_startup_state);
            so = false;
        }
        // sf is cleared last. The second path of ShouldInitialize needs sf to be clear and the
        // default start-up state, and that state is restored only when so was set.
        sf = false;
        return 0;
    }

    /// <summary>
    /// Runs at most once per domain. initialized must be set, and the exchange flips uninitialized
    /// to 1 atomically, so a second unload event or a racing thread finds 1 and does nothing.
    /// </summary>
    [System.Runtime.ConstrainedExecution.PrePrepareMethod()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical()]
    internal static void DomainUnload(object source, System.EventArgs arguments) {
        if (0 != initialized
                    && 0 == System.Threading.Interlocked.Exchange(ref uninitialized, 1))
        {
            // Same order as Cleanup: count down first, then run this domain's exit list, and call
            // agl() only for the last domain.
            bool lastDomain = 0 == System.Threading.Interlocked.Decrement(ref AllDomainCount);
            AppExitCallback();
            if (lastDomain)
            {
                agl();
            }
        }
    }

    /// <summary>
    /// Undoes the domain count taken by LanguageSupportInitialize and runs the app exit callbacks.
    /// Any exception raised here is wrapped together with the original failure, so neither one is
    /// lost.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Security.SecurityCritical()]
    internal unsafe static void Cleanup(CrtImplementationDetails.LanguageSupport* self, System.Exception innerException) {
        try
        {
            // The count goes down before the exit callbacks run. agl() runs only when this was the
            // last domain holding a count.
            bool lastDomain = 0 == System.Threading.Interlocked.Decrement(ref AllDomainCount);
            AppExitCallback();
            if (lastDomain)
            {
                agl();
            }
        }
        catch (System.Exception nestedException)
        {
            // An Exception thrown by the exit callbacks becomes the nested part, next to
            // innerException, of the ModuleLoadExceptionHandlerException thrown here.
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            // A throw that does not derive from System.Exception is reported with a null nested
            // exception.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }
    
    [System.Security.SecurityCritical()]
    internal unsafe static CrtImplementationDetails.LanguageSupport* LanguageSupportConstruct(CrtImplementationDetails.LanguageSupport* self) {
        // The GC handle is stored at the start of self, and LanguageSupportDestruct frees it.
        GCHandleConstruct(((gcroot*)(self)));
        return self;
    }

    [System.Security.SecurityCritical()]
    internal unsafe static void LanguageSupportDestruct(CrtImplementationDetails.LanguageSupport* self) {
        GCHandleDestruct(((gcroot*)(self)));
    }

    /// <summary>
    /// Runs module start-up for this domain. Any failure is rethrown as a ModuleLoadException whose
    /// message is the text last stored in the handle. For that reason each phase stores its own
    /// message before it starts.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static void LanguageSupportInitialize(CrtImplementationDetails.LanguageSupport* self) {
        bool countIncremented = false;
        // PrepareConstrainedRegions readies the handlers of the following try before it is
        // entered, so that they can run even under resource pressure.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            GCHandleSetTarget(((gcroot*)(self)), "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try inside a constrained region, so it
            // cannot be cut off halfway, for instance by a thread abort. countIncremented then
            // tells the handlers exactly whether the shared count has to be undone.
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref AllDomainCount);
                countIncremented = true;
            }
            // agi(self) runs only once the count is taken, so a throw from it reaches the handlers
            // with countIncremented set to true.
            agi(self);
        }
        catch (System.Exception ex)
        {
            // Cleanup decrements the count again. Calling it when the increment never happened
            // would leave the count one too low.
            if (countIncremented)
            {
                Cleanup(self, ex);
            }
            // The message is read back from the handle at throw time, so it names the last phase
            // that began.
            ThrowModuleLoadException(GCHandleGetTarget(((gcroot*)(self))), ex);
        }
        catch
        {
            if (countIncremented)
            {
                Cleanup(self, null);
            }
            ThrowModuleLoadException(GCHandleGetTarget(((gcroot*)(self))), null);
        }
    }

    /// <summary>
    /// Allocates a GC handle with no target and stores it in the first word of self.
    /// GCHandleDestruct must be called once to free it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    internal unsafe static gcroot* GCHandleConstruct(gcroot* self) {
        // GCHandle.Alloc with a null target gives a normal handle, and its IntPtr form is kept in
        // the first word.
        System.IntPtr handle = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc((object)(null))));
        *((void**)(self)) = handle.ToPointer();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static void GCHandleDestruct(gcroot* self) {
        // The handle is read back as a 32-bit int, so this layout assumes a 32-bit process.
        System.IntPtr handlePtr = new System.IntPtr(*((int*)(self)));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)(handlePtr));
        // The slot is zeroed right after Free, so the freed handle value is not kept.
        handle.Free();
        *((int*)(self)) = 0;
    }

    /// <summary>
    /// Stores t as the handle's target. Start-up code uses this to record the message for the phase
    /// about to run.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static gcroot* GCHandleSetTarget(gcroot* self, string t) {
        // The handle is rebuilt from the 32-bit word that GCHandleConstruct stored, so
        // GCHandleConstruct must have run first.
        System.IntPtr handlePtr = new System.IntPtr(*((int*)(self)));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)(handlePtr));
        // Replaces any earlier target, which this handle then no longer holds.
        handle.Target = t;
        return self;
    }

    [System.Security.SecuritySafeCritical()]
    internal unsafe static string GCHandleGetTarget(gcroot* self) {
        System.IntPtr handlePtr = new System.IntPtr(*((int*)(self)));
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)(handlePtr));
        // Returns null when no target was set, and otherwise the last string given to
        // GCHandleSetTarget.
        return ((string)(handle.Target));
    }

    /// <summary>
    /// Returns the boxed GCHandle built from lockHandle, or null when no handle is stored.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static System.ValueType GetLockHandle() {
        if (lockHandle != null) {
            System.IntPtr handlePtr = new System.IntPtr(lockHandle);
            // GCHandle.FromIntPtr rebuilds the handle, and boxing it as ValueType lets null stand
            // for no handle.
            return ((System.ValueType)(System.Runtime.InteropServices.GCHandle.FromIntPtr(handlePtr)));
        }
        return null;
    }

    /// <summary>
    /// lockHandle is cleared first, so GetLockHandle returns null until a handle is stored again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static void SetLockObject(object value) {
        lockHandle = null;
        StoreLockObject(value);
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecuritySafeCritical()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLockAvailable() {
        int available;
        if ((GetLockObject() == null)) {
            available = 0;
        }
        else {
            available = 1;
        }
        return (0 != available);
    }

    /// <summary>
    /// The first reference creates the lock object and restarts the count at 0. Every call then
    /// adds one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void AddLockReference() {
        if (!IsLockAvailable()) {
            SetLockObject(new object());
            lockRefCount = 0;
        }
        // Example: the first call sets the count to 0 and then to 1, and a second call raises it
        // to 2.
        lockRefCount = (lockRefCount + 1);
    }

    /// <summary>
    /// When the count falls to zero, DestroyLockObject() is called. Calls must pair with
    /// AddLockReference, or the count drops below zero.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void RemoveLockReference() {
        lockRefCount = (lockRefCount - 1);
        // Example: from 2, one call leaves 1 and the object stays. The next call reaches 0.
        if ((lockRefCount == 0)) {
            DestroyLockObject();
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void EnterLock() {
        // Monitor.Enter blocks until the lock is owned. Monitor.Exit requires the calling thread
        // to own the lock, so ExitLock must run on the thread that entered.
        System.Threading.Monitor.Enter(GetLockObject());
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void ExitLock() {
        System.Threading.Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Returns false without blocking when no lock object exists. A true result must be paired with
    /// TryExitLock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock() {
        bool entered = false;
        if (IsLockAvailable()) {
            EnterLock();
            entered = true;
        }
        return entered;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock() {
        // Calls ExitLock only when the lock object still exists, and otherwise returns false.
        bool exited = false;
        if (IsLockAvailable()) {
            ExitLock();
            exited = true;
        }
        return exited;
    }

    /// <summary>
    /// Adds a reference first, so it reports true whenever the lock object exists after that call.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool InitializeLock() {
        AddLockReference();
        return IsLockAvailable();
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal static void ReleaseLock() {
        // One call removes one reference, which undoes one InitializeLock.
        RemoveLockReference();
    }

    /// <summary>
    /// Appends func to an exit list whose begin and end pointers are stored encoded with
    /// EncodePointer. Returns 0 when the entry was added. Returns -1 when func is null, when no
    /// lock object exists, or when memory ran out. The caller owns the three list variables and
    /// must have set them up through one of the _initatexit functions first.
    /// </summary>
    [System.Security.SecurityCritical()]
    internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e) {
        delegate*<void> registered = null;
        if ((func == null)) {
            // A null func is rejected before the lock is touched.
            return -1;
        }
        if (TryEnterLock()) {
            try {
                try {
                    // Both ends are decoded before any arithmetic, because the stored values are
                    // not usable addresses until they are decoded.
                    delegate*<void>* begin = ((delegate*<void>*)(DecodePointer(((void*)(*__ponexitbegin_e)))));
                    delegate*<void>* end = ((delegate*<void>*)(DecodePointer(((void*)(*__ponexitend_e)))));
                    // usedBytes is the length of the filled part. For example, three entries give
                    // 12.
                    int usedBytes = ((int)(((nint)(end) - ((nint)(begin)))));
                    // The list counts as full once the used entries reach the capacity. Example:
                    // with 32 slots and 128 bytes used, 128 >> 2 = 32 and 32 - 1 < 32, so the
                    // block grows before the new entry is written. Each entry is 4 bytes.
                    if (((*__pexit_list_size - 1u) < (((uint)(usedBytes)) >> 2))) {
                        try {
                            // Example: a size of 32 entries is 128 bytes.
                            uint currentBytes = (*__pexit_list_size * 4u);
                            uint growBytes;
                            // Growth doubles the block but caps each step at 2048 bytes, which is
                            // 512 entries. Example: 128 bytes become 256, while 8192 bytes become
                            // 10240.
                            if ((currentBytes < 2048)) {
                                growBytes = currentBytes;
                            }
                            else {
                                growBytes = 2048;
                            }
                            // ReAllocHGlobal takes the old base and throws OutOfMemoryException on
                            // failure, which sends control to the smaller fallback below.
                            System.IntPtr newBlock = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(new System.IntPtr(((void*)(begin))), new System.IntPtr(((int)((currentBytes + growBytes)))));
                            // ReAllocHGlobal may move the block, so end is rebuilt from the new
                            // base plus the byte count measured before the move.
                            end = ((delegate*<void>*)(((nint)(newBlock.ToPointer()) + usedBytes)));
                            begin = ((delegate*<void>*)(newBlock.ToPointer()));
                            // Example: a size of 32 grows to 64, and a size of 600 grows by the
                            // 512 cap to 1112.
                            uint listSize = *__pexit_list_size;
                            uint growEntries;
                            // The entry count grows by the same capped amount as the bytes, so the
                            // size times 4 stays equal to the block length.
                            if ((512 < listSize)) {
                                growEntries = 512;
                            }
                            else {
                                growEntries = listSize;
                            }
                            *__pexit_list_size = (listSize + growEntries);
                        }
                        catch (System.OutOfMemoryException) {
                            // If the large growth throws, a second reallocation asks for only a
                            // few more bytes. If that also throws, the outer catch leaves
                            // registered null and the method returns -1.
                            System.IntPtr newBlock = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(new System.IntPtr(((void*)(begin))), new System.IntPtr(((int)(((*__pexit_list_size * 4u) + 8u)))));
                            // end is shifted by exactly the distance the block moved.
                            end = ((delegate*<void>*)(((((nint)(newBlock.ToPointer()) - ((nint)(begin))) + ((nint)(end))))));
                            // Example: a size of 32 becomes 34, which matches the 136 bytes just
                            // requested and leaves room for two more entries.
                            begin = ((delegate*<void>*)(newBlock.ToPointer()));
                            *__pexit_list_size = (*__pexit_list_size + 2u);
                        }
                    }
                    *end = func;
                    // end moves one 4-byte slot past the entry just written.
                    end = ((delegate*<void>*)(((nint)(end) + 4)));
                    // The encoded pointers are written back only on this path. When growth fails
                    // twice, the stored pointers and the size stay as they were.
                    registered = func;
                    *__ponexitbegin_e = ((delegate*<void>*)(EncodePointer(((void*)(begin)))));
                    *__ponexitend_e = ((delegate*<void>*)(EncodePointer(((void*)(end)))));
                }
                catch (System.OutOfMemoryException) {
                }
            }
            finally {
                // The lock is released on every path, including the swallowed out-of-memory case.
                TryExitLock();
            }
            // registered is set only after the write, so a non-null value means the entry really
            // went in.
            if ((registered != null)) {
                return 0;
            }
        }
        return -1;
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static int _initatexit_m() {
        // Returns 1 only when the lock could be set up. Otherwise nothing is allocated and 0 is
        // returned.
        int result = 0;
        // InitializeLock adds a lock reference before the block is set up.
        if (InitializeLock()) {
            // 128 bytes hold 32 four-byte entries, which matches the size of 32 set below. Begin
            // and end start out equal, which means the list is empty.
            System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_m = ((delegate*<void>*)(EncodePointer(block.ToPointer())));
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static int _initatexit_app_domain() {
        // Unlike _initatexit_m, this returns 1 even when the lock is unavailable. In that case the
        // app-domain list is left unallocated.
        if (InitializeLock()) {
            // Performs the same 128-byte, 32-entry setup as _initatexit_m, but into the app-domain
            // statics declared at the top of the class.
            System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = ((delegate*<void>*)(EncodePointer(block.ToPointer())));
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    internal static System.ModuleHandle GetModuleHandle() {
        // Returns the handle of the module that defines CrtImplementationDetails.ThisModule.
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The argument is not a real pointer. Its value is treated as a metadata method token of this
    /// module, which is resolved to the method's entry address.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Security.SecurityCritical()]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken) {
        System.ModuleHandle module = GetModuleHandle();
        // ResolveMethodHandle throws when the token does not name a method in this module.
        System.RuntimeMethodHandle method = module.ResolveMethodHandle(((int)(methodToken)));
        // GetFunctionPointer yields the method's callable entry address, which is returned as a
        // function pointer.
        System.IntPtr functionPointer = method.GetFunctionPointer();
        return ((delegate*<void*>)(functionPointer.ToPointer()));
    }
}
