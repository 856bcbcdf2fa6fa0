#!/bin/bash
# Stand-in for a gauge on its cable: plays one download over a pseudo-terminal.
# Usage: gauge-cable.sh GAUGE DATAGRAM [N]
#   GAUGE is bulat1m10, vd1, k5 or t (USB) or bulat1m, bulat1s, bulat2 or bulat5 (COM port);
#   DATAGRAM is the file of bytes the gauge sends; the port is /dev/ttyUSB<N> (N=0).
# For a USB gauge it writes the record the Windows driver leaves into Mono's registry (kept, as the
# driver's is). It waits until the program opens the port, reads the request where the gauge
# expects one (Булат-1М/10: 0xAB 0xCD), sends the datagram in chunks of $CHUNK bytes (16) every
# $DELAY seconds (0.05), as a cable delivers it, and ends when the program closes the port.
set -e
port=/dev/ttyUSB${3:-0}
case $1 in
    bulat1m10) usb='vid_2047&pid_ffd5' mfg=Zenderen request=2 ;;
    vd1|k5|t) usb='vid_10c4&pid_ea60' mfg='Silicon Laboratories' request=0 ;;
    bulat1m|bulat1s|bulat2|bulat5) usb= request=0 ;;
    *) echo "usage: $0 bulat1m10|vd1|k5|t|bulat1m|bulat1s|bulat2|bulat5 DATAGRAM [N]" >&2; exit 2 ;;
esac
test -r "$2"
if [ -n "$usb" ]; then
    # HKLM\SYSTEM\CurrentControlSet\Enum\USB\Vid_<vid>&Pid_<pid>\<instance>, as Mono stores it
    key="/etc/mono/registry/LocalMachine/system/currentcontrolset/enum/usb/$usb/ttyusb${3:-0}"
    mkdir -p "$key/device parameters"
    printf '<values>\n<value name="Mfg"\ntype="string">%s</value>\n</values>' "$mfg" > "$key/values.xml"
    printf '<values>\n<value name="PortName"\ntype="string">%s</value>\n</values>' "$port" > "$key/device parameters/values.xml"
fi
export datagram=$2 request CHUNK=${CHUNK:-16} DELAY=${DELAY:-0.05}
exec socat PTY,link="$port",raw,echo=0,wait-slave,pty-interval=0.1 SYSTEM:'head -c $request >/dev/null; i=0; while [ $((i * CHUNK)) -lt $(stat -c %s "$datagram") ]; do dd if="$datagram" bs=$CHUNK skip=$i count=1 status=none; i=$((i + 1)); sleep $DELAY; done; cat >/dev/null'
