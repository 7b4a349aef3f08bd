#!/usr/bin/python3
# Stand-in for a weighing scale on a serial line: the device end of a socat pty pair, for DorteNex's
# SerialCommunication.ReadValueFromPort2 (007's readfromport is the same read). A scale is a device,
# not rebuilt: like one in continuous mode it sends the weight it is handed, "ST,GS,    12.345 kg"
# and CR LF, ten times a second until it is stopped.   Run: scale.py <pty> <weight in kg>
import os, sys, time

fd = os.open(sys.argv[1], os.O_RDWR | os.O_NOCTTY)
line = ("ST,GS,%10.3f kg\r\n" % float(sys.argv[2])).encode()
while True:
    os.write(fd, line)
    time.sleep(0.1)
