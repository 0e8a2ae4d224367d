namespace mjAutomationTools
{
    #region  mjImageSource

    /// <summary>
    /// 影像來源種類
    /// </summary>
    public enum mjCameraType
    {
        /// <summary>
        /// 面型CCD
        /// </summary>
        AreaScanCamera = 0,

        /// <summary>
        /// Liner CCD
        /// </summary>
        LineScanCamera = 1,
    }


    /// <summary>
    /// Camera 影像
    /// </summary>
    public enum mjImageType
    {
        Mono = 0, //單色
        Color = 1, //全彩
    }
    #endregion


    #region  Area Scan Camera Setting 
    /// <summary>
    /// Trigger來源
    /// </summary>
    public enum mjAcquisitionTriggerMode
    {
        //Can't trigger, Proc by user Grab Function
        Immediate = 0,

        //HardWare Trigger
        HardTrigger,

        //Soft Trigger
        SoftTrigger,

        //Combination of Hard and Soft Trigger
        Combined,
    }

    /// <summary>
    /// 影像來源模式
    /// </summary>
    public enum mjAcquisitionMode
    {
        /// <summary>FreeRun continuous image</summary>
        FreeRun = 0,

        /// <summary>Continuous image</summary>
        Continuous,

        /// <summary>Design Image count</summary>
        Designed
    }
    #endregion


    #region  Motion Control Device
    /// <summary>
    /// 動作卡的運動模式
    /// </summary>
    public enum mjMotionDeviceType
    {
        /// <summary>
        /// AMAX1240，每張卡有兩軸，可最多有兩張板子/兩張卡片，目前2020/09/02只用到兩軸
        /// </summary>
        AMAX1240 = 0,

        /// <summary>
        /// AMAX1220，共4軸，可增加IO，只有一張卡片
        /// </summary>
        AMAX1220 = 1,
    }


    /// <summary>
    /// 步進控制器的控制樣式
    /// Phase是相位
    /// </summary>
    public enum mjPulseOutputMode
    {
        OUT_FallEdge_DIR_High = 0, //往負方向衝出，DIR訊號為為High
        OUT_RiseEdge_DIR_High, //往負方向衝出，DIR訊號為為High
        OUT_FallEdge_DIR_Low, //往正方向衝出，DIR訊號為為Low
        OUT_RiseEdge_DIR_Low, //往正方向衝出，DIR訊號為為Low
        CW_CCW_FallEdge, //CW_Clockwise順時鐘方向，CCW_CounterClockwise逆時鐘方向
        CW_CCW_RiseEdge, //CW_Clockwise順時鐘方向，CCW_CounterClockwise逆時鐘方向
        AB_Phase, //Encoder出來的A相位繞B相位
        BA_Phase, //Encoder出來的B相位繞A相位
    }
    #endregion


    #region  Motion Axis
    /// <summary>
    /// 步進馬達的回原點模式
    /// </summary>
    public enum mjHomeMode
    {
        /// <summary>
        /// Numeric values are out of declaration order; OnlyEL is 1 and SingleORG is 2, so keep
        /// these numbers if the card uses them.
        /// </summary>
        TwiceORG = 0, //2次原點訊號中心
        SingleORG = 2, //1次原點訊號中心
        OnlyEL = 1, //只走到EL訊號即為原點
    }

    /// <summary>
    /// 回原點的初始方向
    /// </summary>
    public enum mjHomeDirection
    {
        NEG = 0, //負方向
        POS, //正方向
    }

    /// <summary>
    /// 讀取Feedback位置的來源模式
    /// </summary>
    public enum mjFeedbackSource
    {
        ExternalFeedback = 0, //Feedback Position
        Command, //Command Position
    }

    /// <summary>
    /// Motion狀態
    /// </summary>
    public enum mjMotionExecuteState
    {
        Stop = 0,
        Idle,
        Running
    }

    /// <summary>
    /// Motion步驟狀態
    /// </summary>
    public enum mjMotionStepState
    {
        Waiting = 0,
        Running,
        Finish,
        Error
    }

    /// <summary>
    /// 脈波訊號模式
    /// </summary>
    public enum mjPulseMode
    {
        PulseOutput = 0,
        ToggleOutput,
        LevelOutput,
    }

    /// <summary>
    /// 脈波訊號邏輯設定
    /// </summary>
    public enum mjPulseLogic
    {
        NormalON = 0,
        NormalOFF,
    }

    /// <summary>
    /// 脈波輸出寬度
    /// </summary>
    public enum mjPulseWidth
    {
        us_5 = 0,
        us_10,
        us_20,
        us_50,
        us_100,
        us_200,
        us_500,
        us_1000,
    }

    /// <summary>
    /// EZ訊號觸發後停止運動方式
    /// </summary>
    public enum mjStopMode
    {
        Immediately = 0,
        SlowDown,
    }

    /// <summary>
    /// 光柵尺↓
    /// </summary>
    public enum mjCompareSource
    {
        CommandCounter = 0,
        FeedbackCounter,
        ErrorCounter,
    }

    /// <summary>
    /// 比較類型
    /// </summary>
    public enum mjCompareMethod
    {
        NoCompare = 0,
        CounterDirectionless,
        CounterPosDir,
        CounterNegDir,
    }

    #endregion


    #region  Pulse Encoder Rectify
    /// <summary>
    /// Starts at 1, so a default (0) value of this type matches no member.
    /// </summary>
    public enum mjSoftLimitActiveMode
    {
        ImmediatelyStop = 1,
        SlowDownStop
    }

    public enum mjPulseInputMode
    {
        AB_Phase_1X = 0, //A/B Phase 1X
        AB_Phase_2X,
        AB_Phase_4X,
        CW_CCW, //Clockwise/Counterclockwise
    }
    #endregion


    #region  Motion Control Accessory
    /// <summary>
    /// 燈條驅動器，型號Ellinvision或Adptive
    /// </summary>
    public enum mjLightingDriverType
    {
        Ellinvision = 0, //型號Ellinvision
        Adptive = 1 //型號Adptive
    }

    /// <summary>
    /// 積層信號燈的點亮燈號
    /// </summary>
    public enum mjAlarmLampLight
    {
        /// <summary>
        /// Bit flags: combinations are sums of single-lamp values, e.g. Red_Yellow = 2 + 4 = 6. Off
        /// is 1, not 0.
        /// </summary>
        Off = 1,
        Red = 2,
        Yellow = 4,
        Green = 8,
        Red_Yellow = 2 + 4, //6
        Red_Green = 2 + 8, //10
        Yellow_Green = 4 + 8, //12
        Red_Yellow_Green = 2 + 4 + 8 //14
    }


    /// <summary>
    /// DI/DO的邏輯模式
    /// </summary>
    public enum mjIODeviceType
    {
        AMAX1752 = 0, //與AD/CPAC-TRIG1750(PCIe-1750)、AD/DPAC-DB1750(DB-1750/DB-1750A)相容的端口配置
        AMAX1754, //與AD/CPAC-TRIG1752(PCIe-1752)、AD/DPAC-DB1752 (DB-1752/DB-1752A)相容的端口配置
        AMAX1756 //與AD/CPAC-TRIG1756(PCIe-1756)、AD/DPAC-DB1756(DB-1756/DB-1756A)相容的端口配置
    }

    /// <summary>
    /// Scan掃描方向
    /// </summary>
    public enum mjScanDirection
    {
        /// <summary>
        /// ScanPostive is 0, so it is also the default value of a field of this type.
        /// </summary>
        ScanPostive = 0, //往正方向掃描
        ScanNegtive //往負方向掃描
    }

    /// <summary>
    /// IO訊號輸入作動邏輯
    /// </summary>
    public enum mjSignalActiveLogic
    {
        ActiveLow = 0,
        ActiveHigh
    }

    /// <summary>
    /// Edge暫存器的Trigger訊號來源設定
    /// </summary>
    public enum mjLineTriggerSource
    {
        A = 0,
        B = 1
    }

    /// <summary>
    /// AreaScan影像擷取Trigger來源設定
    /// </summary>
    public enum mjPageTriggerSource
    {
        A = 0, //以A通道同步影像觸發
        B = 1 //以B通道同步影像觸發
    }

    /// <summary>
    /// Auto Trigger產生方式設定
    /// </summary>
    public enum mjTriggerMode
    {
        /// <summary>
        /// -1 marks "not configured"; the other members follow as 0, 1, 2.
        /// </summary>
        Unknown = -1,

        /// <summary>設定觸發點位置</summary>
        SingleTrigger,

        /// <summary>指定觸發點位置陣列</summary>
        TableTrigger,

        /// <summary>指定觸發點間距</summary>
        AutoTrigger,
    }
    #endregion
}
