/*
 * Keeps application settings in a PropsFields object and saves or loads them as XML in the user's
 * Personal folder through XmlSerializer; ReadXml replaces Fields entirely when the file exists.
 */
using System;using System.IO;
using System.Xml.Serialization;
namespace SolsaDex
{public class PropsFields
{public int STATUSRUNAPP;public int STATUSRUS;public int STATUSBACKUPSA;public int STATUSBACKUPLVL;public int STATUSBACKUPOTHR;
/// <summary>
/// This path is a public field and is serialized too, so after ReadXml the stored value replaces
/// this default.
/// </summary>
public double VERSIONRUS;public string XMLFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\RBGD_Settings.xml";
public string PATHGAME = "";public string PATHDISK = "";public double VERSIONAPP = 1.9;}
public class Props {public PropsFields Fields;
public Props() {Fields = new PropsFields();}
public void WriteXml(){
XmlSerializer serial = new XmlSerializer(typeof(PropsFields));
using TextWriter Text = new StreamWriter(Fields.XMLFileName);serial.Serialize(Text, Fields);Text.Close();
}
public void ReadXml(){
// With no file present, Fields keeps its constructor defaults.
if (File.Exists(Fields.XMLFileName)) {
XmlSerializer Serial = new XmlSerializer(typeof(PropsFields));using TextReader Text = new StreamReader(Fields.XMLFileName);Fields = Serial.Deserialize(Text)as PropsFields;Text.Close();}
}}}
