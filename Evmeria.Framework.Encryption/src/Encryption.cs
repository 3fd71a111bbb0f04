/// Encryption.cs - Main implementation for the 'Encryption' assembly
///
#pragma warning disable 1591

namespace Evmeria.Framework.Encryption
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    using System.Xml;
    using System.ComponentModel;
    using System.Collections.Generic;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.example/encryption", TypeName="fileType")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.example/encryption", IsNullable=false, ElementName="fileType")]
    public enum fileType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("csv")]
        csv,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("aqd")]
        aqd,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.example/encryption", TypeName="apfEncryption")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.example/encryption", IsNullable=false, ElementName="apfEncryption")]
    public class apfEncryption {
        
        private List<encryptType> itemsField;
        
        public apfEncryption() {
        }
        
        public apfEncryption(List<encryptType> items) {
            this.itemsField = items;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("encryptCsv", typeof(encryptCsvType))]
        [System.Xml.Serialization.XmlElementAttribute("encryptAqd", typeof(encryptAqdType))]
        public List<encryptType> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(encryptCsvType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(encryptAqdType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.example/encryption", TypeName="encryptType")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.example/encryption", IsNullable=true, ElementName="encryptType")]
    public class encryptType {
        
        private string keyField;
        
        private string checkStringField;
        
        private string mapFilenameField;
        
        private string fileNameField;

        public encryptType() {
            this.mapFilenameField = "";
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="key")]
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="checkString")]
        public string CheckString {
            get {
                return this.checkStringField;
            }
            set {
                this.checkStringField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="mapFilename")]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string MapFilename {
            get {
                return this.mapFilenameField;
            }
            set {
                this.mapFilenameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="fileName")]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.example/encryption", TypeName="encryptAqdType")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.example/encryption", IsNullable=true, ElementName="encryptAqdType")]
    public class encryptAqdType : encryptType {
        
        private List<string> encryptFieldsField;
        
        public encryptAqdType() {
        }
        
        public encryptAqdType(List<string> encryptFields) {
            this.encryptFieldsField = encryptFields;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(ElementName="encryptFields")]
        [System.Xml.Serialization.XmlArrayItemAttribute("field", IsNullable=false)]
        public List<string> EncryptFields {
            get {
                return this.encryptFieldsField;
            }
            set {
                this.encryptFieldsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.example/encryption", TypeName="encryptCsvType")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://services.example/encryption", IsNullable=true, ElementName="encryptCsvType")]
    public class encryptCsvType : encryptType {
        
        private int firstRowField;
        
        private object itemField;
        
        public encryptCsvType() {
            this.firstRowField = 0;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="firstRow")]
        public int FirstRow {
            get {
                return this.firstRowField;
            }
            set {
                this.firstRowField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("encryptFieldsByIndex", typeof(encryptCsvTypeEncryptFieldsByIndex))]
        [System.Xml.Serialization.XmlElementAttribute("encryptFieldsByName", typeof(encryptCsvTypeEncryptFieldsByName))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.example/encryption", TypeName="encryptCsvTypeEncryptFieldsByIndex")]
    public class encryptCsvTypeEncryptFieldsByIndex {
        
        private List<int> fieldField;

        public encryptCsvTypeEncryptFieldsByIndex() {
        }

        public encryptCsvTypeEncryptFieldsByIndex(List<int> field) {
            this.fieldField = field;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("field")]
        public List<int> Field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://services.example/encryption", TypeName="encryptCsvTypeEncryptFieldsByName")]
    public class encryptCsvTypeEncryptFieldsByName {
        
        private List<string> fieldField;

        public encryptCsvTypeEncryptFieldsByName() {
        }

        public encryptCsvTypeEncryptFieldsByName(List<string> field) {
            this.fieldField = field;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("field")]
        public List<string> Field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
    }
}
namespace Evmeria.Framework.Encryption
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using Evmeria.Framework.Messaging;

    abstract class EncryptorBase
    {
        private const string cStandardText = "Hwaet! We gar-Dena in geardagum, theodcyninga thrym gefrunon";
        protected encryptType mEncPrm;
        protected EncryptionEngine mEngine;
        protected Dictionary<string, string> mPlain2CipherMap;

        #region Events
        private event EncryptionEvent mBeforeEncrypt;
        public event EncryptionEvent BeforeEncrypt
        {
            add { mBeforeEncrypt += value; }
            remove { mBeforeEncrypt -= value; }
        }
        private event EncryptionEvent mAfterEncrypt;
        public event EncryptionEvent AfterEncrypt
        {
            add { mAfterEncrypt += value; }
            remove { mAfterEncrypt -= value; }
        }
        private event EncryptionEvent mBeforeEncryptBlock;
        public event EncryptionEvent BeforeEncryptBlock
        {
            add { mBeforeEncryptBlock += value; }
            remove { mBeforeEncryptBlock -= value; }
        }
        private event EncryptionEvent mAfterEncryptBlock;
        public event EncryptionEvent AfterEncryptBlock
        {
            add { mAfterEncryptBlock += value; }
            remove { mAfterEncryptBlock -= value; }
        }
        #endregion

        #region Constructor
        public EncryptorBase(encryptType encPrm)
        {
            if (encPrm == null)
            {
                throw new ArgumentNullException("encPrm");
            }
            mEncPrm = encPrm;
            mEngine = new EncryptionEngine(encPrm.Key);
            mPlain2CipherMap = new Dictionary<string, string>();
        }
        #endregion

        #region Events
        private void CallBeforeEncrypt()
        {
            bool continueEncryption = true;
            if (mBeforeEncrypt != null)
            {
                mBeforeEncrypt(this, ref continueEncryption);
            }
            if (!continueEncryption)
            {
                throw new EncryptionAbortedException();
            }
        }

        private void CallAfterEncrypt()
        {
            bool continueEncryption = true;
            if (mAfterEncrypt != null)
            {
                mAfterEncrypt(this, ref continueEncryption);
            }
            if (!continueEncryption)
            {
                throw new EncryptionAbortedException();
            }
        }
        protected void CallBeforeEncryptBlock()
        {
            bool continueEncryption = true;
            if (mBeforeEncryptBlock != null)
            {
                mBeforeEncryptBlock(this, ref continueEncryption);
            }
            if (!continueEncryption)
            {
                throw new EncryptionAbortedException();
            }
        }

        protected void CallAfterEncryptBlock()
        {
            bool continueEncryption = true;
            if (mAfterEncryptBlock != null)
            {
                mAfterEncryptBlock(this, ref continueEncryption);
            }
            if (!continueEncryption)
            {
                throw new EncryptionAbortedException();
            }
        }
        #endregion

        #region Abstract Methods
        protected abstract void EncryptFile(string plaintextFilename, string ciphertextFilename);
        #endregion

        #region Main Method
        public void Encrypt(string plaintextFilename, string ciphertextFilename)
        {
            // Verify encryption settings are unchanged
            Guid eMD5 = Md5Sum.GetMd5SumAsGuid(mEngine.Encrypt(cStandardText));
            string checkString = eMD5.ToString("N").ToUpper();
            if (mEncPrm.CheckString != null)
            {
                if (!mEncPrm.CheckString.Equals(checkString))
                {
                    throw new InvalidOperationException("Encryption settings have changed since last run.");
                }
            }
            else
            {
                mEncPrm.CheckString = checkString;
            }

            // Create output directory
            CreateFolder(ciphertextFilename);

            // Start encryption
            try
            {
                CallBeforeEncrypt();
                EncryptFile(plaintextFilename, ciphertextFilename);
                CallAfterEncrypt();

                if (CreateMap())
                {
                    // Save map file
                    SaveMap();
                }
            }
            catch (EncryptionAbortedException ex)
            {
                // Encryption aborted, remove partial output
                if (File.Exists(ciphertextFilename))
                {
                    File.Delete(ciphertextFilename);
                }
                throw ex;
            }
        }
        #endregion

        #region Create Output Files
        private bool CreateMap()
        {
            return mEncPrm.MapFilename.Length > 0;
        }

        private void CreateFolder(string path)
        {
            string outputPath = Path.GetDirectoryName(path);
            if (outputPath != "" && !Directory.Exists(outputPath))
            {
                Directory.CreateDirectory(outputPath);
            }
        }

        private void SaveMap()
        {
            CreateFolder(mEncPrm.MapFilename);

            using (TextWriter writer = File.CreateText(mEncPrm.MapFilename))
            {
                writer.WriteLine("ciphertext,plaintext");
                foreach (KeyValuePair<string, string> pair in mPlain2CipherMap)
                {
                    writer.WriteLine(string.Format("{0},{1}", pair.Value, pair.Key));
                }
                writer.Close();
            }
        }
        #endregion

        protected string EncryptString(string plaintext)
        {
            string encryptedText;
            if (mPlain2CipherMap.ContainsKey(plaintext))
            {
                encryptedText = mPlain2CipherMap[plaintext];
            }
            else
            {
                encryptedText =  mEngine.Encrypt(plaintext);
                mPlain2CipherMap.Add(plaintext, encryptedText);
            }

            return encryptedText;
        }
    }

    class AqdEncryptor : EncryptorBase
    {
        private const string cFieldStart = @"FieldName=""";

        public AqdEncryptor(encryptAqdType encPrm): base(encPrm) { }

        private encryptAqdType encPrm
        {
            get { return mEncPrm as encryptAqdType; }
        }

        protected override void EncryptFile(string plaintextFilename, string ciphertextFilename)
        {
            using (TextReader reader = File.OpenText(plaintextFilename))
            {
                using (TextWriter writer = File.CreateText(ciphertextFilename))
                {
                    string line = reader.ReadLine();
                    int iline = 0;
                    while (line != null)
                    {
                        this.CallBeforeEncryptBlock();
                        writer.WriteLine(EncryptLine(encPrm.EncryptFields, line));
                        this.CallAfterEncryptBlock();

                        line = reader.ReadLine();
                        iline++;
                    }
                    reader.Close();
                    writer.Close();
                }
            }
        }

        string EncryptLine(List<string> encFieldNames, string ln)
        {
            string[] fields = System.Text.RegularExpressions.Regex.Split(ln, cFieldStart);
            if (fields.Length == 1)
            {
                // No encryptable values
                return ln;
            }

            for (int i = 0; i < fields.Length; i++)
            {
                string field = fields[i];
                foreach (string encFieldName in encFieldNames)
                {
                    if (field.StartsWith(encFieldName + @""""))
                    {
                        string[] value = fields[i].Split('"');
                        value[2] = EncryptString(value[2]);
                        fields[i] = String.Join(@"""", value);
                        break;
                    }
                }
            }
            return String.Join(cFieldStart, fields);
        }
    }

    class CsvEncryptor : EncryptorBase
    {
        public CsvEncryptor(encryptCsvType encPrm)
            : base(encPrm) { }

        private encryptCsvType encPrm 
        {
            get { return mEncPrm as encryptCsvType; }
        }

        protected override void EncryptFile(string plaintextFilename, string ciphertextFilename)
        {
            int fRow = encPrm.FirstRow;
            bool byName = encPrm.Item is encryptCsvTypeEncryptFieldsByName;

            using (TextReader reader = File.OpenText(plaintextFilename))
            {
                using (TextWriter writer = File.CreateText(ciphertextFilename))
                {
                    string line = reader.ReadLine();
                    int iline = 0;
                    List<int> idx = null;
                    while (line != null)
                    {
                        this.CallBeforeEncryptBlock();
                        if (iline < fRow)
                        {
                            writer.WriteLine(line);
                        }
                        else if (iline == fRow)
                        {
                            // Get encryptable column indices
                            if (byName)
                            {
                                List<string> encFieldNames = (encPrm.Item as encryptCsvTypeEncryptFieldsByName).Field;
                                idx = new List<int>();
                                string[] headers = Framework.Text.CsvParser.Split(line);
                                for (int i = 0; i < headers.Length; i++)
                                {
                                    if (encFieldNames.Contains(headers[i]))
                                    {
                                        idx.Add(i);
                                    }
                                }
                            }
                            else
                            {
                                idx = (encPrm.Item as encryptCsvTypeEncryptFieldsByIndex).Field;
                            }

                            // Write out the line. If encrypting by name, just write-it-out
                            if (byName)
                            {
                                writer.WriteLine(line);
                            }
                            else
                            {
                                writer.WriteLine(EncryptLine(idx, line));
                            }
                        }
                        else
                        {
                            writer.WriteLine(EncryptLine(idx, line));
                        }
                        this.CallAfterEncryptBlock();
                        line = reader.ReadLine();
                        iline++;
                    }
                    reader.Close();
                    writer.Close();
                }
            }
        }
        private string EncryptLine(List<int> idx, string ln)
        {
            string[] fields = Framework.Text.CsvParser.Split(ln);
            for (int i = 0; i < idx.Count; i++)
            {
                // A short or blank line is written with the columns it has
                if (idx[i] < fields.Length)
                {
                    fields[idx[i]] = EncryptString(fields[idx[i]]);
                }
            }
            return String.Join(",", fields);
        }
    }

    public class EncryptionAbortedException : Exception
    {
        public EncryptionAbortedException() { }
    }

    public class Encrypt
    {
        apfEncryption mConfig;

        #region Events
        public event EncryptionEvent BeforeEncrypt;
        public event EncryptionEvent AfterEncrypt;
        public event EncryptionEvent BeforeEncryptBlock;
        public event EncryptionEvent AfterEncryptBlock;
        private void CallBeforeEncrypt(object sender, ref bool continueEncryption)
        {
            if (BeforeEncrypt != null)
            {
                BeforeEncrypt(this, ref continueEncryption);
            }
        }
        private void CallAfterEncrypt(object sender, ref bool continueEncryption)
        {
            if (AfterEncrypt != null)
            {
                AfterEncrypt(this, ref continueEncryption);
            }
        }
        private void CallBeforeEncryptBlock(object sender, ref bool continueEncryption)
        {
            if (BeforeEncryptBlock != null)
            {
                BeforeEncryptBlock(this, ref continueEncryption);
            }
        }
        private void CallAfterEncryptBlock(object sender, ref bool continueEncryption)
        {
            if (AfterEncryptBlock != null)
            {
                AfterEncryptBlock(this, ref continueEncryption);
            }
        }
        #endregion
        #region Configuration
        private void InitConfig(string configFilename)
        {
            string config = System.IO.File.ReadAllText(configFilename);
            mConfig = XmlSerializer.Deserialize(config, typeof(apfEncryption)) as apfEncryption;
        }
        private void SaveConfig(string configFilename)
        {
            string config = XmlSerializer.Serialize(mConfig);
            System.IO.File.WriteAllText(configFilename, config);
        }
        private encryptType GetConfig(string plaintextFilename)
        {
            foreach (encryptType encPrm in mConfig.Items)
            {
                if (plaintextFilename.Equals(encPrm.FileName))
                {
                    return encPrm;
                }
            }
            foreach (encryptType encPrm in mConfig.Items)
            {
                if (plaintextFilename.EndsWith(encPrm.FileName))
                {
                    return encPrm;
                }
            }
            throw new ArgumentException(string.Format(
                "Encryption configuration not found for {0}", plaintextFilename));
        }
        #endregion
        private EncryptorBase GetEncryptor(encryptType encPrm)
        {
            if (encPrm is encryptCsvType)
            {
                return new CsvEncryptor(encPrm as encryptCsvType);
            }
            else if (encPrm is encryptAqdType)
            {
                return new AqdEncryptor(encPrm as encryptAqdType);
            }
            else
            {
                throw new ArgumentOutOfRangeException("encPrm", string.Format(
                    "Configuration error. Unknown encryptType {0}", encPrm.GetType().Name));
            }
        }
        public void File(string plaintextFilename, string ciphertextFilename, string configFilename)
        {
            Framework.Diagnostics.Logging.LogEnterMethod(this, "Encrypt.File");
            try
            {
                Framework.Diagnostics.Logging.LogVariable(this, plaintextFilename, "plaintextFilename");
                Framework.Diagnostics.Logging.LogVariable(this, ciphertextFilename, "ciphertextFilename");
                Framework.Diagnostics.Logging.LogVariable(this, configFilename, "configFilename");

                if (!System.IO.File.Exists(plaintextFilename))
                {
                    throw new FileNotFoundException(string.Format(
                                "Plaintext file not found [{0}]", plaintextFilename), plaintextFilename);
                }
                if (!System.IO.File.Exists(configFilename))
                {
                    throw new FileNotFoundException(string.Format(
                                "Config file not found [{0}]", configFilename), configFilename);
                }


                // Read configuration
                InitConfig(configFilename);
                encryptType encPrm = GetConfig(plaintextFilename);
                EncryptorBase encryptor = GetEncryptor(encPrm);

                // Setup callbacks
                encryptor.BeforeEncrypt += new EncryptionEvent(CallBeforeEncrypt);
                encryptor.BeforeEncryptBlock += new EncryptionEvent(CallBeforeEncryptBlock);
                encryptor.AfterEncryptBlock += new EncryptionEvent(CallAfterEncryptBlock);
                encryptor.AfterEncrypt += new EncryptionEvent(CallAfterEncrypt);

                // Clean-up;
                if (System.IO.File.Exists(ciphertextFilename))
                {
                    System.IO.File.Delete(ciphertextFilename);
                }

                // Encrypt
                try
                {
                    encryptor.Encrypt(plaintextFilename, ciphertextFilename);
                    SaveConfig(configFilename);
                    if (!System.IO.File.Exists(ciphertextFilename))
                    {
                        throw new FileNotFoundException(string.Format(
                                "Ciphertext file not found [{0}]", ciphertextFilename), ciphertextFilename);
                    }
                }
                catch (EncryptionAbortedException)
                {
                    Framework.Diagnostics.Logging.LogWarning(this, "Encryption aborted");
                }
            }
            finally
            {
                Framework.Diagnostics.Logging.LogExitMethod(this, "Encrypt.File");
            }
        }
    }

    /// <summary>
    /// AES encryption specification:
    ///  1. 128-bit block size 
    ///  2. 256-bit key 
    ///  3. cipher-block chaining (CBC) mode calculation
    ///  4. 128-bit initialization vector 
    /// </summary>
    class EncryptionEngine
    {
        private const int cMinLength = 1;
        private const int cKeyLength = 32;

        private const string cIV = "lkjiouasdflkjuke";

        private System.Security.Cryptography.Rijndael mAES;
        private Encoding mEncoding;
        System.Security.Cryptography.ICryptoTransform mEncryptor;

        public EncryptionEngine(string key)
        {
            if (key.Length != EncryptionEngine.cKeyLength)
            {
                throw new ArgumentException("Invalid key length", "key");
            }
            mEncoding = new ASCIIEncoding();
            mAES = new System.Security.Cryptography.RijndaelManaged();
            mAES.IV = mEncoding.GetBytes(cIV);
            mAES.Key = mEncoding.GetBytes(key);
            mEncryptor = mAES.CreateEncryptor(mAES.Key, mAES.IV);
        }

        public string Encrypt(string value)
        {
            if (value.Length < EncryptionEngine.cMinLength) return string.Empty;

            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                using (System.Security.Cryptography.CryptoStream cs =
                    new System.Security.Cryptography.CryptoStream(ms, mEncryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    using (StreamWriter s = new StreamWriter(cs))
                    {
                        s.Write(value);
                    }

                }
            }
            finally
            {
                if (mAES != null) mAES.Clear();
            }
            byte[] result = ms.ToArray();
            string sresult = string.Empty;
            for (int i = 0; i < result.Length; i++)
            {
                sresult += result[i].ToString("X");
            }
            return sresult;
        }
    }

    public delegate void EncryptionEvent(object sender, ref bool continueEncryption);
}
