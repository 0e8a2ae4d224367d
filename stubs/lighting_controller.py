#!/usr/bin/env python3
"""Stand-in lighting controller (a device, so a plain stand-in), for tests.

Usage: lighting_controller.py Ellinvision|Adptive FOLDER PORT

Opens a pseudo-terminal, links its slave as FOLDER/COM<PORT>, prints "ready", then answers each
command as the controller would and prints it with the channel's power and level:
  Ellinvision: STX 'M' '0' '0' <channel '1'..> <'1' on / '0' off> CR NUL,
               STX 'L' '0' '0' <channel> <three level digits> CR NUL; answer "OK".
  Adptive:     '#' <1 on / 2 off / 3 level> <channel 1..> '0' <level, two hex digits>
               <checksum: the XOR of the bytes before it, two hex digits>; answer '#'.
A command it cannot take is answered "NG". Runs until its standard input closes, then removes the
link.
"""
import os
import pty
import select
import sys
import threading
import tty


def adptive_checksum(text):
    xor = 0
    for byte in text.encode('ascii'):
        xor ^= byte
    return '%02X' % xor


class Controller:
    def __init__(self, kind):
        self.kind = kind
        self.power = {}
        self.level = {}

    def take(self, buffer):
        """Takes one command from the start of the buffer: (answer, rest), or None to wait."""
        if self.kind == 'Ellinvision':
            if not buffer.startswith('\x02'):
                return 'NG', ''
            size = 8 if buffer[1:2] == 'M' else 10
            if len(buffer) < size:
                return None
            command, rest = buffer[:size], buffer[size:]
            channel = ord(command[4]) - ord('0')
            if command[2:4] != '00' or command[-2:] != '\r\x00' or not 1 <= channel <= 9:
                return 'NG', rest
            if command[1] == 'M' and command[5] in '01':
                self.power[channel] = command[5] == '1'
            elif command[1] == 'L' and command[5:8].isdigit():
                self.level[channel] = int(command[5:8])
            else:
                return 'NG', rest
            return 'OK', rest
        if len(buffer) < 6:
            return None
        head = buffer[:6]
        checksum = adptive_checksum(head)
        tail = buffer[6:6 + len(checksum)]
        if tail != checksum[:len(tail)]:
            return 'NG', ''
        if len(tail) < len(checksum):
            return None
        rest = buffer[6 + len(checksum):]
        if head[0] != '#' or head[1] not in '123' or not head[2].isdigit() or head[3] != '0':
            return 'NG', rest
        channel = int(head[2])
        if head[1] == '3':
            self.level[channel] = int(head[4:6], 16)
        else:
            self.power[channel] = head[1] == '1'
        return '#', rest

    def state(self, answer, command):
        channels = sorted(set(self.power) | set(self.level))
        text = ' '.join('ch%d=%s,%d' % (c, 'on' if self.power.get(c) else 'off', self.level.get(c, 0)) for c in channels)
        return '%s %r -> %s | %s' % (self.kind, command, answer, text)


def main():
    kind, folder, port = sys.argv[1:4]
    controller = Controller(kind)
    master, slave = pty.openpty()
    tty.setraw(slave)
    link = os.path.join(folder, 'COM' + port)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    threading.Thread(target=lambda: (sys.stdin.read(), os.remove(link), os._exit(0)), daemon=True).start()
    print('ready', flush=True)
    buffer = ''
    while True:
        ready, _, _ = select.select([master], [], [], 0.05)
        if ready:
            buffer += os.read(master, 1024).decode('latin-1')
        elif buffer:
            # A command cut short: nothing more came within 50 ms.
            print(controller.state('NG', buffer), flush=True)
            os.write(master, b'NG\r')
            buffer = ''
        while buffer:
            taken = controller.take(buffer)
            if taken is None:
                break
            answer, rest = taken
            print(controller.state(answer, buffer[:len(buffer) - len(rest)]), flush=True)
            os.write(master, answer.encode('ascii') + b'\r')
            buffer = rest


if __name__ == '__main__':
    main()
