/*
 * Connects control-system signals to a LevelComponent from the DCP555 comm library and mirrors the
 * component's state back onto outputs. LogosSplusInitialize builds the signals and attaches input
 * handlers, LogosSimplSharpInitialize creates MYCOMPONENT, and FunctionMain then zeroes the
 * outputs, subscribes to the component's three update events and finally calls Configure. Up/down
 * pushes start level changes and releases stop them, while the dB and percent analog inputs send
 * target levels when their SET_ inputs are held or released. Component callbacks write the
 * reported dB, percent and initialized state straight onto the outputs, so the input handlers and
 * callbacks share MYCOMPONENT and those output signals.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;
using RALRAREX.DCP555.CommLIB.Components;

namespace UserModule_RALRAREX_DCP_555_LEVEL_CONTROL_V1_0
{
    public class UserModuleClass_RALRAREX_DCP_555_LEVEL_CONTROL_V1_0 : SplusObject
    {
        /// <summary>
        /// Static, so one lock is shared by every instance of this module class; FunctionMain takes
        /// it around each event subscription.
        /// </summary>
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        /// <summary>
        /// Each signal kind is numbered from 0 on its own, so a digital input and an analog input
        /// can both use index 0; these values key the framework lists filled in
        /// LogosSplusInitialize.
        /// </summary>
        private const uint LEVEL_UP__DigitalInput__ = 0;
        private const uint LEVEL_DOWN__DigitalInput__ = 1;
        private const uint SET_NEW_LEVEL_DB__DigitalInput__ = 2;
        private const uint SET_NEW_LEVEL_PERCENT__DigitalInput__ = 3;
        private const uint NEW_LEVEL_DB__AnalogSerialInput__ = 0;
        private const uint NEW_LEVEL_PERCENT__AnalogSerialInput__ = 1;
        private const uint IS_INITIALIZED__DigitalOutput__ = 0;
        private const uint VOLUME_LEVEL_DB__AnalogSerialOutput__ = 0;
        private const uint VOLUME_LEVEL_PERCENT__AnalogSerialOutput__ = 1;
        /// <summary>
        /// Parameters use their own index space starting at 10, apart from the input and output
        /// indices.
        /// </summary>
        private const uint LEVEL_TYPE__Parameter__ = 10;
        private const uint LEVEL_STEP__Parameter__ = 11;
        private const uint INDEX__Parameter__ = 12;
        private const uint COMMAND_PROCESSOR_ID__Parameter__ = 13;
        
        DigitalInput LEVEL_UP;
        DigitalInput LEVEL_DOWN;
        DigitalInput SET_NEW_LEVEL_DB;
        DigitalInput SET_NEW_LEVEL_PERCENT;
        AnalogInput NEW_LEVEL_DB;
        AnalogInput NEW_LEVEL_PERCENT;
        DigitalOutput IS_INITIALIZED;
        AnalogOutput VOLUME_LEVEL_DB;
        AnalogOutput VOLUME_LEVEL_PERCENT;
        UShortParameter LEVEL_TYPE;
        UShortParameter LEVEL_STEP;
        UShortParameter INDEX;
        UShortParameter COMMAND_PROCESSOR_ID;
        /// <summary>
        /// Created in LogosSimplSharpInitialize, wired and configured in FunctionMain, and called
        /// by every push, release and change handler below.
        /// </summary>
        LevelComponent MYCOMPONENT;
        SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Component callback for a dB report: the signed payload is cast to ushort, so -20 dB is
        /// written to the output as 65516, the same bit pattern the release handler compares
        /// against.
        /// </summary>
        public void ONLEVELDBUPDATE ( Object __sender__ , RALRAREX.DCP555.CommLIB.Events.Int16EventArgs ARGS )
            {
            LevelComponent MYCOMPONENT = (LevelComponent)__sender__;
            try
            {
                // Sets up the execution context for a call arriving from the library; the finally
                // block pairs it with ObjectFinallyHandler even if the write throws.
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 123;
                VOLUME_LEVEL_DB  .Value = (ushort) ( ARGS.Payload ) ;
            }
            finally
            { ObjectFinallyHandler(); }
            }
            
        /// <summary>
        /// Component callback for a percent report, copied unchanged into VOLUME_LEVEL_PERCENT.
        /// </summary>
        public void ONLEVELPERCENTUPDATE ( Object __sender__ , RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
            {
            LevelComponent MYCOMPONENT = (LevelComponent)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 128;
                VOLUME_LEVEL_PERCENT  .Value = (ushort) ( ARGS.Payload ) ;
            }
            finally
            { ObjectFinallyHandler(); }
            }
            
        /// <summary>
        /// Component callback that copies the library's initialized state onto IS_INITIALIZED,
        /// which FunctionMain cleared to 0 at startup.
        /// </summary>
        public void ONINITIALIZEDUPDATE ( Object __sender__ , RALRAREX.DCP555.CommLIB.Events.UInt16EventArgs ARGS )
            {
            LevelComponent MYCOMPONENT = (LevelComponent)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                
                __context__.SourceCodeLine = 133;
                IS_INITIALIZED  .Value = (ushort) ( ARGS.Payload ) ;
            }
            finally
            { ObjectFinallyHandler(); }
            }
            
        /// <summary>
        /// A rising edge on LEVEL_UP starts raising the level; the matching release handler calls
        /// LevelStop.
        /// </summary>
        object LEVEL_UP_OnPush_0 ( Object __EventInfo__ )
        {
        SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
        try
        {
            SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
            
            __context__.SourceCodeLine = 139;
            MYCOMPONENT . LevelUp ( ) ; 
            
            
        }
        catch(Exception __splus_exception__)
        {
            ObjectCatchHandler(__splus_exception__);
        }
        finally
        { ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }
        
        return this;
        
    }
    
    /// <summary>
    /// A rising edge on LEVEL_DOWN starts lowering the level; its release is routed to the same
    /// LevelStop handler as LEVEL_UP.
    /// </summary>
    object LEVEL_DOWN_OnPush_1 ( Object __EventInfo__ )
    {
    SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
    try
    {
        SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
        
        __context__.SourceCodeLine = 144;
        MYCOMPONENT . LevelDown ( ) ; 
        
        
    }
    catch(Exception __splus_exception__)
    {
        ObjectCatchHandler(__splus_exception__);
    }
    finally
    { ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }
    
    return this;
    
}

/// <summary>
/// Registered for both LEVEL_UP and LEVEL_DOWN releases, so letting go of either button stops the
/// level change.
/// </summary>
object LEVEL_UP_OnRelease_2 ( Object __EventInfo__ )
{
SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
    
    __context__.SourceCodeLine = 149;
    MYCOMPONENT . LevelStop ( ) ; 
    
    
}
catch(Exception __splus_exception__)
{
    ObjectCatchHandler(__splus_exception__);
}
finally
{ ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }

return this;

}

/// <summary>
/// Sends each new dB value only while SET_NEW_LEVEL_DB is high, so moving a slider with the button
/// held streams levels to the component.
/// </summary>
object NEW_LEVEL_DB_OnChange_3 ( Object __EventInfo__ )
{
SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
    
    __context__.SourceCodeLine = 154;
    if ( Functions.TestForTrue  ( ( SET_NEW_LEVEL_DB  .Value)  ) ) 
        { 
        __context__.SourceCodeLine = 156;
        // ShortValue reads the analog's 16 bits as signed, so an input of 65516 is sent as -20 dB.
        MYCOMPONENT . SetValueDb ( (short)( NEW_LEVEL_DB  .ShortValue) ) ; 
        __context__.SourceCodeLine = 157;
        // Holds this handler for the delay after each send.
        Functions.Delay (  (int) ( 10 ) ) ; 
        } 
    
    
}
catch(Exception __splus_exception__)
{
    ObjectCatchHandler(__splus_exception__);
}
finally
{ ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }

return this;

}

/// <summary>
/// On release, the last dB input is resent only if it differs from the reported level. For example,
/// an input of 65516 (-20 dB) matches an output written from a -20 payload, so nothing is sent.
/// </summary>
object SET_NEW_LEVEL_DB_OnRelease_4 ( Object __EventInfo__ )
{
SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
    
    __context__.SourceCodeLine = 163;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (NEW_LEVEL_DB  .UshortValue == VOLUME_LEVEL_DB  .Value) == false ))  ) ) 
        { 
        __context__.SourceCodeLine = 164;
        MYCOMPONENT . SetValueDb ( (short)( NEW_LEVEL_DB  .ShortValue) ) ; 
        } 
    
    
}
catch(Exception __splus_exception__)
{
    ObjectCatchHandler(__splus_exception__);
}
finally
{ ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }

return this;

}

/// <summary>
/// Percent counterpart of the dB change handler: sends the unsigned input unchanged, and only while
/// SET_NEW_LEVEL_PERCENT is high.
/// </summary>
object NEW_LEVEL_PERCENT_OnChange_5 ( Object __EventInfo__ )
{
SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
    
    __context__.SourceCodeLine = 169;
    if ( Functions.TestForTrue  ( ( SET_NEW_LEVEL_PERCENT  .Value)  ) ) 
        { 
        __context__.SourceCodeLine = 171;
        MYCOMPONENT . SetValuePercent ( NEW_LEVEL_PERCENT  .UshortValue) ; 
        __context__.SourceCodeLine = 172;
        Functions.Delay (  (int) ( 10 ) ) ; 
        } 
    
    
}
catch(Exception __splus_exception__)
{
    ObjectCatchHandler(__splus_exception__);
}
finally
{ ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }

return this;

}

/// <summary>
/// On release, resends the percent input only when it differs from the percent last reported by the
/// component.
/// </summary>
object SET_NEW_LEVEL_PERCENT_OnRelease_6 ( Object __EventInfo__ )
{
SignalEventArgs __SPLS_TMPVAR__SENDEROBJECT__ = ( SignalEventArgs ) __EventInfo__;
try
{
    SplusExecutionContext __context__ = SplusThreadStartCode(__SPLS_TMPVAR__SENDEROBJECT__);
    
    __context__.SourceCodeLine = 178;
    if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( (NEW_LEVEL_PERCENT  .UshortValue == VOLUME_LEVEL_PERCENT  .Value) == false ))  ) ) 
        { 
        __context__.SourceCodeLine = 179;
        MYCOMPONENT . SetValuePercent ( NEW_LEVEL_PERCENT  .UshortValue) ; 
        } 
    
    
}
catch(Exception __splus_exception__)
{
    ObjectCatchHandler(__splus_exception__);
}
finally
{ ObjectFinallyHandler( __SPLS_TMPVAR__SENDEROBJECT__ ); }

return this;

}

/// <summary>
/// Startup sequence: the outputs are reset, callbacks are subscribed and only then is the component
/// configured, so reports raised during or after Configure reach the outputs.
/// </summary>
public override object FunctionMain (  object __obj__ ) 
    { 
    try
    {
        SplusExecutionContext __context__ = SplusFunctionMainStartCode();
        
        __context__.SourceCodeLine = 188;
        // Blocks until the framework finishes initializing, before any signal is written.
        WaitForInitializationComplete ( ) ; 
        __context__.SourceCodeLine = 190;
        // Outputs start at 0, showing not initialized and zero level until the component reports.
        IS_INITIALIZED  .Value = (ushort) ( 0 ) ; 
        __context__.SourceCodeLine = 191;
        VOLUME_LEVEL_DB  .Value = (ushort) ( 0 ) ; 
        __context__.SourceCodeLine = 192;
        VOLUME_LEVEL_PERCENT  .Value = (ushort) ( 0 ) ; 
        __context__.SourceCodeLine = 194;
        // Each subscription is taken under the shared static lock and released in finally, even if
        // the add throws.
        g_criticalSection.Enter();
        try  { MYCOMPONENT . OnLevelDbUpdate  += ONLEVELDBUPDATE  ; }
        finally { g_criticalSection.Leave(); }
        __context__.SourceCodeLine = 195;
        g_criticalSection.Enter();
        try  { MYCOMPONENT . OnLevelPercentUpdate  += ONLEVELPERCENTUPDATE  ; }
        finally { g_criticalSection.Leave(); }
        __context__.SourceCodeLine = 196;
        g_criticalSection.Enter();
        try  { MYCOMPONENT . OnInitializedUpdate  += ONINITIALIZEDUPDATE  ; }
        finally { g_criticalSection.Leave(); }
        __context__.SourceCodeLine = 198;
        // LEVEL_STEP is cast to short, so a parameter above 32767 wraps negative; for example,
        // 40000 becomes -25536.
        MYCOMPONENT . Configure ( COMMAND_PROCESSOR_ID  .Value, LEVEL_TYPE  .Value, INDEX  .Value, (short) LEVEL_STEP  .Value) ; 
        
        
    }
    catch(Exception __splus_exception__)
    {
        // Exceptions from subscription or Configure go to ObjectCatchHandler instead of leaving
        // FunctionMain.
        ObjectCatchHandler(__splus_exception__);
    }
    finally
    {
        ObjectFinallyHandler();
        } 
        
    return __obj__; 
    }
    
/// <summary>
/// Creates every signal and parameter object, registers each in its framework list under its index
/// constant, then attaches the input handlers.
/// </summary>
public override void LogosSplusInitialize()
{
    // The socket info supplies the host-name resolver used by the initial parameters.
    SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    _SplusNVRAM = new SplusNVRAM( this );
    
    LEVEL_UP  = new Crestron.Logos.SplusObjects.DigitalInput( LEVEL_UP__DigitalInput__, this );
    m_DigitalInputList.Add( LEVEL_UP__DigitalInput__, LEVEL_UP );
    
    LEVEL_DOWN  = new Crestron.Logos.SplusObjects.DigitalInput( LEVEL_DOWN__DigitalInput__, this );
    m_DigitalInputList.Add( LEVEL_DOWN__DigitalInput__, LEVEL_DOWN );
    
    SET_NEW_LEVEL_DB  = new Crestron.Logos.SplusObjects.DigitalInput( SET_NEW_LEVEL_DB__DigitalInput__, this );
    m_DigitalInputList.Add( SET_NEW_LEVEL_DB__DigitalInput__, SET_NEW_LEVEL_DB );
    
    SET_NEW_LEVEL_PERCENT  = new Crestron.Logos.SplusObjects.DigitalInput( SET_NEW_LEVEL_PERCENT__DigitalInput__, this );
    m_DigitalInputList.Add( SET_NEW_LEVEL_PERCENT__DigitalInput__, SET_NEW_LEVEL_PERCENT );
    
    IS_INITIALIZED = new Crestron.Logos.SplusObjects.DigitalOutput( IS_INITIALIZED__DigitalOutput__, this );
    m_DigitalOutputList.Add( IS_INITIALIZED__DigitalOutput__, IS_INITIALIZED );
    
    NEW_LEVEL_DB  = new Crestron.Logos.SplusObjects.AnalogInput( NEW_LEVEL_DB__AnalogSerialInput__, this );
    m_AnalogInputList.Add( NEW_LEVEL_DB__AnalogSerialInput__, NEW_LEVEL_DB );
    
    NEW_LEVEL_PERCENT  = new Crestron.Logos.SplusObjects.AnalogInput( NEW_LEVEL_PERCENT__AnalogSerialInput__, this );
    m_AnalogInputList.Add( NEW_LEVEL_PERCENT__AnalogSerialInput__, NEW_LEVEL_PERCENT );
    
    VOLUME_LEVEL_DB = new Crestron.Logos.SplusObjects.AnalogOutput( VOLUME_LEVEL_DB__AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( VOLUME_LEVEL_DB__AnalogSerialOutput__, VOLUME_LEVEL_DB );
    
    VOLUME_LEVEL_PERCENT = new Crestron.Logos.SplusObjects.AnalogOutput( VOLUME_LEVEL_PERCENT__AnalogSerialOutput__, this );
    m_AnalogOutputList.Add( VOLUME_LEVEL_PERCENT__AnalogSerialOutput__, VOLUME_LEVEL_PERCENT );
    
    LEVEL_TYPE = new Crestron.Logos.SplusObjects.UShortParameter( LEVEL_TYPE__Parameter__, this );
    m_ParameterList.Add( LEVEL_TYPE__Parameter__, LEVEL_TYPE );
    
    LEVEL_STEP = new Crestron.Logos.SplusObjects.UShortParameter( LEVEL_STEP__Parameter__, this );
    m_ParameterList.Add( LEVEL_STEP__Parameter__, LEVEL_STEP );
    
    INDEX = new Crestron.Logos.SplusObjects.UShortParameter( INDEX__Parameter__, this );
    m_ParameterList.Add( INDEX__Parameter__, INDEX );
    
    COMMAND_PROCESSOR_ID = new Crestron.Logos.SplusObjects.UShortParameter( COMMAND_PROCESSOR_ID__Parameter__, this );
    m_ParameterList.Add( COMMAND_PROCESSOR_ID__Parameter__, COMMAND_PROCESSOR_ID );
    
    
    // The true flag is passed to every handler wrapper alike; push handlers start level changes
    // and release handlers stop or finalize them.
    LEVEL_UP.OnDigitalPush.Add( new InputChangeHandlerWrapper( LEVEL_UP_OnPush_0, true ) );
    LEVEL_DOWN.OnDigitalPush.Add( new InputChangeHandlerWrapper( LEVEL_DOWN_OnPush_1, true ) );
    LEVEL_UP.OnDigitalRelease.Add( new InputChangeHandlerWrapper( LEVEL_UP_OnRelease_2, true ) );
    // LEVEL_DOWN release intentionally reuses the LEVEL_UP release handler, since both only need
    // LevelStop.
    LEVEL_DOWN.OnDigitalRelease.Add( new InputChangeHandlerWrapper( LEVEL_UP_OnRelease_2, true ) );
    NEW_LEVEL_DB.OnAnalogChange.Add( new InputChangeHandlerWrapper( NEW_LEVEL_DB_OnChange_3, true ) );
    SET_NEW_LEVEL_DB.OnDigitalRelease.Add( new InputChangeHandlerWrapper( SET_NEW_LEVEL_DB_OnRelease_4, true ) );
    NEW_LEVEL_PERCENT.OnAnalogChange.Add( new InputChangeHandlerWrapper( NEW_LEVEL_PERCENT_OnChange_5, true ) );
    SET_NEW_LEVEL_PERCENT.OnDigitalRelease.Add( new InputChangeHandlerWrapper( SET_NEW_LEVEL_PERCENT_OnRelease_6, true ) );
    
    // The NVRAM structure declares no fields, so this populates an empty attribute list before
    // assigning it to the base NVRAM.
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

/// <summary>
/// MYCOMPONENT is created here rather than in LogosSplusInitialize, and FunctionMain relies on it
/// existing when it subscribes and configures.
/// </summary>
public override void LogosSimplSharpInitialize()
{
    
    MYCOMPONENT = new LevelComponent();
    
    
}

public UserModuleClass_RALRAREX_DCP_555_LEVEL_CONTROL_V1_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}



/// <summary>
/// Returns 1 for null and 0 otherwise, giving an integer result instead of bool.
/// </summary>
public int IsNull( object obj ){ return (obj == null) ? 1 : 0; }


/// <summary>
/// Non-volatile storage structure with no members.
/// </summary>
[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    
    
};

/// <summary>
/// Wraps CEvent so Reset, Set and Wait return 1 or 0 instead of bool; Wait takes its timeout in
/// milliseconds.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() {}
    public void Close() { base.Close(); }
    public int Reset() { return base.Reset() ? 1 : 0; }
    public int Set() { return base.Set() ? 1 : 0; }
    public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
}
    /// <summary>
    /// Wraps CMutex so WaitForMutex returns 1 or 0 instead of bool.
    /// </summary>
    public class __CMutex__ : Crestron.SimplSharp.CMutex
    {
         public __CMutex__() {}
         public void Close() { base.Close(); }
         public void ReleaseMutex() { base.ReleaseMutex(); }
         public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
     }
}
}
