/*
 * Connects SIMPL+ signals to a ConfigurationComponent. At setup it wires 100 load-config digital
 * inputs and 100 matching string parameters. FunctionMain clears IS_INITIALIZED, subscribes to the
 * component's initialized event and configures the component with the command processor ID
 * parameter. A push on any load input reads the name at the same index and asks the component to
 * load that configuration. FunctionMain relies on MYCOMPONENT having been created by
 * LogosSimplSharpInitialize.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using RALRAREX.DCP555.CommLIB.Components;
using RALRAREX.DCP555.CommLIB.Events;

namespace UserModule_RALRAREX_DCP_555_CONFIGURATION_CONTROL_V1_0
{
    public class UserModuleClass_RALRAREX_DCP_555_CONFIGURATION_CONTROL_V1_0 : SplusObject
    {
        // Critical Section used for SIMPL# Pro thread safe operations
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        /// <summary>
        /// Base signal and parameter indices. Array members take consecutive indices from these, so
        /// CONFIG_NAME uses parameters 11 through 110.
        /// </summary>
        const uint LOAD_CONFIG__DigitalInput__ = 0;
        const uint IS_INITIALIZED__DigitalOutput__ = 0;
        const uint COMMAND_PROCESSOR_ID__Parameter__ = 10;
        const uint CONFIG_NAME__Parameter__ = 11;
        InOutArray<DigitalInput> LOAD_CONFIG;
        DigitalOutput IS_INITIALIZED;
        UShortParameter COMMAND_PROCESSOR_ID;
        InOutArray<StringParameter> CONFIG_NAME;
        ConfigurationComponent MYCOMPONENT;
        SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// Handles the component's initialized event by copying the event payload into
        /// IS_INITIALIZED, so a payload of 1 drives the output high and 0 drives it low.
        /// </summary>
        public void ONINITIALIZEDUPDATE (object __sender__, UInt16EventArgs ARGS)
        { 
            ConfigurationComponent MYCOMPONENT = (ConfigurationComponent)__sender__;
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 97;
                IS_INITIALIZED  .Value = (ushort) ( ARGS.Payload ) ; 
            }
            finally
            {
                ObjectFinallyHandler();
            }
            
        }
        
        
        object LOAD_CONFIG_OnPush_0 ( Object __EventInfo__ )
        
            { 
            SignalEventArgs __eInfo__ = (SignalEventArgs) __EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__eInfo__);
                ushort __iX__ = 0;
                
                
                __context__.SourceCodeLine = 104;
                // The pushed input's 1-based array index, so a push on input 3 selects
                // CONFIG_NAME[3].
                __iX__ = (ushort) ( Functions.GetLastModifiedArrayIndex( __eInfo__ ) ) ; 
                __context__.SourceCodeLine = 106;
                // A push whose matching name is empty is ignored and sends no load request.
                if ( Functions.TestForTrue  ( ( Functions.BoolToInt (CONFIG_NAME[ __iX__ ] != "")) )  ) 
                    { 
                    __context__.SourceCodeLine = 107;
                    MYCOMPONENT . LoadConfig ( CONFIG_NAME[ __iX__ ].ToString().ToString() ) ; 
                    } 
                
                
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __eInfo__ ); }
            return this;
            
        }
        
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            __context__.SourceCodeLine = 116;
            WaitForInitializationComplete ( ) ; 
            __context__.SourceCodeLine = 118;
            // Cleared before subscribing, so the output stays low until the component reports
            // through ONINITIALIZEDUPDATE.
            IS_INITIALIZED  .Value = (ushort) ( 0 ) ; 
            __context__.SourceCodeLine = 120;
            // The subscription is made inside the static critical section, which every instance of
            // this module shares.
            try { g_criticalSection.Enter(); MYCOMPONENT.OnInitializedUpdate  += new UInt16EventHandler(ONINITIALIZEDUPDATE) ;} finally { g_criticalSection.Leave(); }
            __context__.SourceCodeLine = 122;
            // Called after the handler is attached, so initialized updates raised from this point
            // on reach IS_INITIALIZED.
            MYCOMPONENT . Configure ( COMMAND_PROCESSOR_ID  .Value) ; 
            
            
        }
        catch (Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler( ); }
        return __obj__;
        
    }
    
public override void LogosSplusInitialize()
{
    SocketInfo __socketinfo__ = new SocketInfo( 1, this );
    InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
    _SplusNVRAM = new SplusNVRAM( this );
    
    LOAD_CONFIG = new InOutArray<DigitalInput>( 100, this );
    // InOutArray is indexed from 1, so slot i+1 gets signal index i and input 1 maps to signal 0.
    for( uint i = 0; i < 100; i++ )
    {
        LOAD_CONFIG[i+1] = new DigitalInput( LOAD_CONFIG__DigitalInput__ + i, LOAD_CONFIG__DigitalInput__, this );
        m_DigitalInputList.Add( LOAD_CONFIG__DigitalInput__ + i, LOAD_CONFIG[i+1] );
    }
    
    IS_INITIALIZED = new DigitalOutput( IS_INITIALIZED__DigitalOutput__, this );
    m_DigitalOutputList.Add( IS_INITIALIZED__DigitalOutput__, IS_INITIALIZED );
    
    COMMAND_PROCESSOR_ID = new UShortParameter( COMMAND_PROCESSOR_ID__Parameter__, this );
    m_ParameterList.Add( COMMAND_PROCESSOR_ID__Parameter__, COMMAND_PROCESSOR_ID );
    
    CONFIG_NAME = new InOutArray<StringParameter>( 100, this );
    for( uint i = 0; i < 100; i++ )
    {
        CONFIG_NAME[i+1] = new StringParameter( CONFIG_NAME__Parameter__ + i, CONFIG_NAME__Parameter__, this );
        m_ParameterList.Add( CONFIG_NAME__Parameter__ + i, CONFIG_NAME[i+1] );
    }
    
    // Every load input shares one push handler, which tells the inputs apart through
    // GetLastModifiedArrayIndex.
    for( uint i = 0; i < 100; i++ )
        LOAD_CONFIG[i+1].OnDigitalPush.Add( new InputChangeHandlerWrapper( LOAD_CONFIG_OnPush_0, true ) );
        
    _SplusNVRAM.PopulateCustomAttributeList( true );
    
    NVRAM = _SplusNVRAM;
    
}

public override void LogosSimplSharpInitialize()
{
    MYCOMPONENT  = new ConfigurationComponent();
    
    
}

public UserModuleClass_RALRAREX_DCP_555_CONFIGURATION_CONTROL_V1_0 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) {}



/// <summary>
/// Returns 1 for null and 0 otherwise, giving an integer result instead of a bool.
/// </summary>
public int IsNull( object obj ) 
    { 
    return (obj == null) ? 1 : 0;
    
}

[SplusStructAttribute(-1, true, false)]
public class SplusNVRAM : SplusStructureBase
{

    public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) {}
    
    
}

/// <summary>
/// Wraps CEvent so that its boolean results come back as 1 or 0.
/// </summary>
public class __CEvent__ : CEvent
{
    public __CEvent__() : base() {}
    public void Close() { base.Close(); }
    public int Reset() { return base.Reset() ? 1 : 0; }
    public int Set() { return base.Set() ? 1 : 0; }
    public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
}
/// <summary>
/// Wraps CMutex so that the wait result comes back as 1 or 0.
/// </summary>
public class __CMutex__ : CMutex
{
    public __CMutex__() : base() {}
    public void Close() { base.Close(); }
    public void ReleaseMutex() { base.ReleaseMutex(); }
    public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
}
}
}
