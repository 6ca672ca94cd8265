/*
 * Plain data classes that Json.NET maps to and from the JSON exchanged with a UXP plugin, with no
 * logic beyond field-backed properties. Most properties carry a JsonProperty attribute with a
 * lower camel-case key, so the PascalCase C# names do not appear on the wire. LayerData is the
 * exception: its two enums have no explicit keys and are written as member names through
 * StringEnumConverter. UxpMessage is the envelope, and because its Payload is a string, a nested
 * object such as a UxpCommand or LayerInfo has to be serialized to text before it is placed there.
 * The classes share no state.
 */
namespace Zalbevan.PhotoshopUxpPlugin
{
    using System;
    using System.Net.WebSockets;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    #region UXP Plugin Messages

    /// <summary>
    /// Under Json.NET's default settings these properties keep the keys Type and AdjustmentType,
    /// because they have no JsonProperty names, and StringEnumConverter writes the enum member
    /// names rather than their numbers.
    /// </summary>
    public class LayerData
    {
        private LayerType _type;

        private AdjustmentLayerType _adjustmentType;

        [JsonConverter(typeof(StringEnumConverter))]
        public LayerType Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public AdjustmentLayerType AdjustmentType
        {
            get { return this._adjustmentType; }
            set { this._adjustmentType = value; }
        }

        /// <summary>
        /// Json.NET runs this constructor before it assigns the fields found in the JSON, so a
        /// message that omits either key leaves it at Unknown or unknown. The two enums spell that
        /// member in different case, and StringEnumConverter writes each spelling exactly as
        /// declared.
        /// </summary>
        public LayerData()
        {
            this.Type = LayerType.Unknown;
            this.AdjustmentType = AdjustmentLayerType.unknown;
        }

        /// <summary>
        /// adjustmentType defaults to unknown, so a one-argument call also clears any adjustment
        /// type that was set earlier instead of keeping it.
        /// </summary>
        public void ChangeData(LayerType type, AdjustmentLayerType adjustmentType = AdjustmentLayerType.unknown)
        {
            this.Type = type;
            this.AdjustmentType = adjustmentType;
        }
    }

    /// <summary>
    /// Both the name and the value are held as strings, so a numeric setting reaches the reader as
    /// text, and the reader has to parse it.
    /// </summary>
    public class AdjustmentValue
    {
        private string _name;

        private string _value;

        [JsonProperty("name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [JsonProperty("value")]
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }
    }

    /// <summary>
    /// One curve point given as an integer input and output pair. A key that is absent from the
    /// JSON leaves its value at 0.
    /// </summary>
    public class Curve
    {
        private int _input;

        private int _output;

        [JsonProperty("input")]
        public int Input
        {
            get { return this._input; }
            set { this._input = value; }
        }

        [JsonProperty("output")]
        public int Output
        {
            get { return this._output; }
            set { this._output = value; }
        }
    }

    /// <summary>
    /// Curves stays null, not empty, when the JSON has no curves key, so code that reads it must
    /// check for null before iterating.
    /// </summary>
    public class CurvesAdjustmentDetails
    {
        private string _channel;

        private Curve[] _curves;

        [JsonProperty("channel")]
        public string Channel
        {
            get { return this._channel; }
            set { this._channel = value; }
        }

        [JsonProperty("curves")]
        public Curve[] Curves
        {
            get { return this._curves; }
            set { this._curves = value; }
        }
    }

    /// <summary>
    /// Only counts and a form name are carried here, not the gradient entries themselves. Absent
    /// counts read as 0.
    /// </summary>
    public class GradientMapAdjustmentDetails
    {
        private int _colorsCount;

        private int _transparencyCount;

        private string _gradientForm;

        [JsonProperty("colorsCount")]
        public int ColorsCount
        {
            get { return this._colorsCount; }
            set { this._colorsCount = value; }
        }

        [JsonProperty("transparencyCount")]
        public int TransparencyCount
        {
            get { return this._transparencyCount; }
            set { this._transparencyCount = value; }
        }

        [JsonProperty("gradientForm")]
        public string GradientForm
        {
            get { return this._gradientForm; }
            set { this._gradientForm = value; }
        }
    }

    public class Filter
    {
        private string _name;

        private string _displayName;

        [JsonProperty("name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [JsonProperty("displayName")]
        public string DisplayName
        {
            get { return this._displayName; }
            set { this._displayName = value; }
        }
    }

    /// <summary>
    /// Filters is null when the key is absent, and an empty array when the JSON sends [].
    /// </summary>
    public class SmartObjectDetails
    {
        private Filter[] _filters;

        [JsonProperty("filters")]
        public Filter[] Filters
        {
            get { return this._filters; }
            set { this._filters = value; }
        }
    }

    /// <summary>
    /// Details is typed as string, so Json.NET binds it only from a JSON string value. An object in
    /// that position makes deserialization fail rather than bind.
    /// </summary>
    public class AdjustmentInfo
    {
        private string _name;

        private string _details;

        [JsonProperty("name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [JsonProperty("details")]
        public string Details
        {
            get { return this._details; }
            set { this._details = value; }
        }
    }

    /// <summary>
    /// Each flag is a non-nullable bool, so an omitted key deserializes as false and can't be told
    /// apart from an explicit false.
    /// </summary>
    public class LayerLocking
    {
        private bool _protectAll;

        private bool _protectArtboardAutonest;

        private bool _protectComposite;

        private bool _protectPosition;

        private bool _protectTransparency;

        [JsonProperty("protectAll")]
        public bool ProtectAll
        {
            get { return this._protectAll; }
            set { this._protectAll = value; }
        }

        [JsonProperty("protectArtboardAutonest")]
        public bool ProtectArtboardAutonest
        {
            get { return this._protectArtboardAutonest; }
            set { this._protectArtboardAutonest = value; }
        }

        [JsonProperty("protectComposite")]
        public bool ProtectComposite
        {
            get { return this._protectComposite; }
            set { this._protectComposite = value; }
        }

        [JsonProperty("protectPosition")]
        public bool ProtectPosition
        {
            get { return this._protectPosition; }
            set { this._protectPosition = value; }
        }

        [JsonProperty("protectTransparency")]
        public bool ProtectTransparency
        {
            get { return this._protectTransparency; }
            set { this._protectTransparency = value; }
        }
    }

    /// <summary>
    /// The nested objects Adjustment, LayerLocking and SmartObjectDetails stay null when their keys
    /// are absent, while the bool flags fall back to false.
    /// </summary>
    public class LayerInfo
    {
        private AdjustmentInfo _adjustment;

        private bool _hasFilterMask;

        private bool _hasUserMask;

        private bool _hasVectorMask;

        /// <summary>
        /// With no StringEnumConverter on this property, Json.NET writes LayerKind as its numeric
        /// value by default, unlike the two enums in LayerData.
        /// </summary>
        private LayerKind _layerKind;

        private LayerLocking _layerLocking;

        private bool _artboardEnabled;

        private SmartObjectDetails _smartObjectDetails;

        [JsonProperty("adjustment")]
        public AdjustmentInfo Adjustment
        {
            get { return this._adjustment; }
            set { this._adjustment = value; }
        }

        [JsonProperty("hasFilterMask")]
        public bool HasFilterMask
        {
            get { return this._hasFilterMask; }
            set { this._hasFilterMask = value; }
        }

        [JsonProperty("hasUserMask")]
        public bool HasUserMask
        {
            get { return this._hasUserMask; }
            set { this._hasUserMask = value; }
        }

        [JsonProperty("hasVectorMask")]
        public bool HasVectorMask
        {
            get { return this._hasVectorMask; }
            set { this._hasVectorMask = value; }
        }

        [JsonProperty("layerKind")]
        public LayerKind LayerKind
        {
            get { return this._layerKind; }
            set { this._layerKind = value; }
        }

        [JsonProperty("layerLocking")]
        public LayerLocking LayerLocking
        {
            get { return this._layerLocking; }
            set { this._layerLocking = value; }
        }

        [JsonProperty("artboardEnabled")]
        public bool ArtboardEnabled
        {
            get { return this._artboardEnabled; }
            set { this._artboardEnabled = value; }
        }

        [JsonProperty("smartObjectDetails")]
        public SmartObjectDetails SmartObjectDetails
        {
            get { return this._smartObjectDetails; }
            set { this._smartObjectDetails = value; }
        }
    }

    /// <summary>
    /// A named command with optional numeric increments and string arguments. Both arrays stay
    /// null, not empty, when they are omitted.
    /// </summary>
    public class UxpCommand
    {
        private string _name;
        private double[] _incrementValues;
        private string[] _args;

        [JsonProperty("name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [JsonProperty("incrementValues")]
        public double[] IncrementValues
        {
            get { return this._incrementValues; }
            set { this._incrementValues = value; }
        }

        [JsonProperty("args")]
        public string[] Args
        {
            get { return this._args; }
            set { this._args = value; }
        }
    }

    /// <summary>
    /// Type selects the kind of message, and Payload is a plain string. Any structured content is
    /// therefore JSON text held inside a JSON string, and the receiver has to parse it a second
    /// time.
    /// </summary>
    public class UxpMessage
    {
        private string _type;

        private string _payload;

        [JsonProperty("type")]
        public string Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        [JsonProperty("payload")]
        public string Payload
        {
            get { return this._payload; }
            set { this._payload = value; }
        }
    }
    #endregion
}
