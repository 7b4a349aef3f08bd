/*
 * Wraps a serial RFID reader object created in the constructor and reports status through the
 * getMessage event. InitializeRFID tries serial ports 1 to lngPortNum in turn, stops at the first
 * that connects, and raises a connected or not-connected message. GetRFIDTags runs an inventory
 * and packs the tag strings into fixed 30-character fields. The constructor subscribes its own
 * handler, so every raised message also shows a message box.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace RenbeVo
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class NorriVioClass
	{
		private static System.Collections.Generic.List<WeakReference> __ENCList = new System.Collections.Generic.List<WeakReference>();
		
		public NorriVioClass()
		{
			// Because this handler is added here, each getMessage raise pops a message box before
			// or alongside any outside subscribers.
			getMessage += new getMessageEventHandler(NORRIVIOClass_getMessage);
            lock (__ENCList)
                __ENCList.Add(new WeakReference(this));
            usbRFID = new iTEK22AF_VB6.ClsiTEKRCMClass();
		}
		
		public event getMessageEventHandler getMessage
        {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
            {
				getMessageEvent = (getMessageEventHandler)System.Delegate.Combine(getMessageEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
            {
				getMessageEvent = (getMessageEventHandler)System.Delegate.Remove(getMessageEvent, value);
			}
		}
		
		public delegate void getMessageEventHandler(string strmsg);
		private iTEK22AF_VB6.ClsiTEKRCM usbRFID;
		private getMessageEventHandler getMessageEvent;
		
		public bool InitializeRFID(string strReader, long lngPortNum, long lngBaudRate, string strFlag)
		{
            bool functionReturnValue = false;
			string strFlgTmp = "";
			string strErr = "";
			
			strFlgTmp = "";
			try {
				// The comparison is case-sensitive: "8O1" maps to O, "8E1" to E and "8N1" to N;
				// any other flag, including "8o1", falls back to E below.
				if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Convert.ToString(strFlag), "8O1", false) == 0) {
					strFlgTmp = "O";
				}
				else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Convert.ToString(strFlag), "8E1", false) == 0) {
					strFlgTmp = "E";
				}
				else if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Convert.ToString(strFlag), "8N1", false) == 0) {
					strFlgTmp = "N";
				}
				
				if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(strFlgTmp, "", false) == 0) {
					strFlgTmp = "E";
				}
				
				// If lngPortNum is zero or negative, no port is tried. A value above the int range
				// overflows, and the catch makes the method return false.
				int loopTo = checked((int)lngPortNum);
				int i = 1;
				while (i <= loopTo) {
					// convert value type for parameter 'lngBaudRate'
					if (usbRFID.ConnectSerial(checked((short)i), Conversions.ToString(lngBaudRate), strFlgTmp, 8, 1, ref strErr)) {
						functionReturnValue = true;
						// The delegate is copied to a local before the null check so it is tested
						// and invoked as one value.
						NorriVioClass.getMessageEventHandler getMessageEventEvent = getMessageEvent;
						if (getMessageEventEvent != null) {
							getMessageEventEvent("Reader is Connected");
						}
						Interaction.MsgBox("RFID Reader Found on port no : " + Conversions.ToString(i), Constants.vbOKOnly, null);
						break;
					}
					else {
						i = checked(i + 1);
					}
				}
				
				if (functionReturnValue == false) {
					NorriVioClass.getMessageEventHandler getMessageEventEvent = getMessageEvent;
					if (getMessageEventEvent != null) {
						getMessageEventEvent("Reader is not Connected");
					}
				}
				
				return functionReturnValue;
			}
			catch (Exception ex) {
				// Any exception is swallowed, so the method returns false without raising a
				// message.
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return false;
		}
		
		public string GetRFIDTags(ref string StrToClarion)
		{
            int lngICount = 0;
			
			string strBin = "";
            StrToClarion = "";
            int TagCNT = 0;
			string[] strMatrix = null;
			Array MatrixVar;
			
			MatrixVar = strMatrix;
			if (usbRFID.Inventory(ref MatrixVar, ref strBin) == true) {
				strMatrix = (string[])MatrixVar;
				if ((Information.IsNothing(strMatrix) == false)) {
					// The last array element is not counted: a 4-element result gives TagCNT 3 and
					// packs entries 0 to 2.
					TagCNT = checked(strMatrix.Length - 1);
					if (TagCNT >= 990) {
						Interaction.MsgBox("Cannot read more than 990 tags", Constants.vbOKOnly, null);
					}
					else {
						StrToClarion = Conversions.ToString(TagCNT) + Strings.Space(30);
						int loopTo = TagCNT - 1;
						for (lngICount = 0; lngICount <= loopTo; lngICount++) {
							// Field k starts at character 30*(k+1)+1, after the count field. Mid
							// cuts the string back to that length, so a tag longer than 30
							// characters is truncated by the next pass.
							StrToClarion = Strings.Mid(StrToClarion, 1, 30 * (lngICount + 1)) + Strings.Trim(strMatrix[lngICount]) + Strings.Space(30);
						}
					}
				}
			}
			
			// Returns an empty string when the inventory fails, yields nothing, or reaches 990
			// tags.
			return StrToClarion;
		}
		private void NORRIVIOClass_getMessage(string strmsg)
		{
			Interaction.MsgBox(strmsg, Constants.vbOKOnly, null);
		}
	}
}
