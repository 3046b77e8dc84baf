#!/usr/bin/env python3
"""Stand-ins for the meter devices that the remote-reading program (003_AppCommonMeter) talks to.

  gateway       a heat-meter gateway on TCP at 127.0.0.1, for MeterMgt22Ctr: it sends an 8-byte
                header naming the concentrator (E7 E0 00, address in 4 BCD bytes, EF), then the
                heat-meter frames of Bus.Public.MeterCommEntity (010_BusPublic/src/MeterCommEntity.cs):
                FE FE FE 68 22 A0..A6 C L DATA CS 16, address in 7 BCD bytes lowest first, CS the sum.
  concentrator  a concentrator on a serial port with its meters, for MeterMgt19Ctr through
                Bus.Card.T5557Card19.OperateMeter (006_BusCard/src/T5557Card19.cs): frames
                7E L TYPE DATA SUM XOR; the concentrator is chosen by its address (command 30) and
                keeps a clock (43 set, 44 read) and a node table (bus address -> device number).
  dlt645        DL/T645 electricity meters on a serial port, for MeterMgt26Ctr / MeterMgt32Ctr through
                Bus.Card.DkCard26 / DkCard32 .OperateMeter: 68 A0..A5 68 C L DATA(+33H) CS 16.

Each device keeps a small state per meter that its commands read and change, and answers only for
the meters it is given (--meter), so a meter that is not there is reported failed by the code: the
DL/T645 line and the gateway stay silent; the concentrator answers for a missing meter with its own
status frame 7E 02 80 EE (the code knows 80 0D / 80 0E as its confirmations and fails on any other),
and stays silent while another concentrator address is chosen.

Serial port "COMn": the code opens SerialPort("COM" + n) and Mono opens that name as a path, relative
to the program's current folder. The stand-in makes a pseudo-terminal and links it at --link (for
example COM3 in that folder). Mono needs modem lines and parity, which a pseudo-terminal lacks: the
program must run with LD_PRELOAD=libptyserial.so (ptyserial.c here).

Start (one device a process; loopback only):
  python3 meters.py dlt645 --link COM1 --meter 000000000001,total=120.5,balance=30.25
  python3 meters.py concentrator --link COM3 --address 1 --meter 000000000011,addr=0,total=80
  python3 meters.py gateway --port 7272 --machine 1 --meter 000000000021,heat=12.5
The device prints one line "READY ..." once it answers (the link or the listening socket exists;
--port 0 takes a free port, named in that line) and stops by itself when its parent process ends,
after --timeout seconds, or on SIGTERM/SIGINT/SIGHUP (the link is removed). --state FILE writes the
device state as JSON at start and after every change; -v logs every frame to stderr.

Meter keys (--meter NUMBER,key=value,...; amounts as the code reads them, flags 0/1):
  dlt645:       total (energy, kWh) balance count (purchases) alarm1 alarm2 (prompt amounts)
                valve (open|closed; relay 55 33 opens, 66 99 closes) set user over stall (status bits)
                pw (password the relay command must carry, default 00111111)
  concentrator: addr (device address, bus address (addr+1)*16; default the meter's position)
                total balance overdraft last charged price valve (55 33 opens, 66 99 closes)
                other (sub-meter flag: set by 55 33 / 66 99, cleared by 77 22) user stall set
                The concentrator itself: --address, the clock, the chosen flag and the node table.
  gateway:      cold heat power (kWh, kW) rate (m3/h) flow (m3) tin tout (C) hours balance (0-255)
                valve forced (55 opens, 99 closes, both forced; AA ends forcing) closedate (YYYY-MM-DD)
                and the meter clock (set by the clock command).
"""
import argparse
import datetime
import json
import os
import select
import signal
import socketserver
import sys
import termios
import threading
import time
import tty

LOCK = threading.RLock()
VERBOSE = False


def log(*args):
    if VERBOSE:
        print(*args, file=sys.stderr, flush=True)


def bcd(value, n):
    """value as n BCD bytes, lowest first."""
    value = int(value)
    return bytes(((value // 10 ** (2 * i)) % 10) | (((value // 10 ** (2 * i + 1)) % 10) << 4) for i in range(n))


def unbcd(data):
    """BCD bytes, lowest first, to their value."""
    value = 0
    for b in reversed(data):
        value = value * 100 + (b >> 4) * 10 + (b & 0x0F)
    return value


def csum(data):
    return sum(data) & 0xFF


def cxor(data):
    x = 0
    for b in data:
        x ^= b
    return x


def parse_meter(spec, defaults):
    number, _, rest = spec.partition(',')
    state = dict(defaults)
    for item in filter(None, rest.split(',')):
        key, _, value = item.partition('=')
        if key not in state:
            raise SystemExit('unknown meter key %r (known: %s)' % (key, ' '.join(state)))
        state[key] = value if isinstance(state[key], str) else type(state[key])(float(value))
    return int(number), state


class Device:
    """State common to the three devices: the meters, the clock offset and the state file."""
    defaults = {}

    def __init__(self, args):
        self.meters = dict(parse_meter(m, self.defaults) for m in args.meter)
        self.clock = 0.0  # seconds the device clock is ahead of this machine's
        self.state_file = args.state
        self.save()

    def now(self):
        return datetime.datetime.now() + datetime.timedelta(seconds=self.clock)

    def set_clock(self, when):
        self.clock = (when - datetime.datetime.now()).total_seconds()

    def dump(self):
        return {'clock': self.now().strftime('%Y-%m-%d %H:%M:%S'),
                'meters': {'%012d' % k: v for k, v in self.meters.items()}}

    def save(self):
        if self.state_file:
            tmp = self.state_file + '.tmp'
            with open(tmp, 'w') as f:
                json.dump(self.dump(), f, indent=1, sort_keys=True)
            os.replace(tmp, self.state_file)


class Dlt645(Device):
    """DL/T645 meters on one serial line (DkCard26, DkCard32)."""
    defaults = {'total': 0.0, 'balance': 0.0, 'count': 0, 'alarm1': 0.0, 'alarm2': 0.0, 'valve': 'open',
                'set': 0, 'user': 0, 'over': 0, 'stall': 0, 'pw': '00111111'}

    def frames(self, buf):
        """Complete frames (address, control, data less 33H) and the bytes left over."""
        out = []
        while True:
            i = buf.find(b'\x68')
            if i < 0:
                return out, b''
            buf = buf[i:]
            if len(buf) < 12:
                return out, buf
            n = buf[9]
            if buf[7] != 0x68 or len(buf) >= 12 + n and (buf[10 + n] != csum(buf[:10 + n]) or buf[11 + n] != 0x16):
                buf = buf[1:]
                continue
            if len(buf) < 12 + n:
                return out, buf
            out.append((unbcd(buf[1:7]), buf[8], bytes((b - 0x33) & 0xFF for b in buf[10:10 + n])))
            buf = buf[12 + n:]

    def reply(self, number, control, data):
        head = b'\x68' + bcd(number, 6) + b'\x68' + bytes([control, len(data)]) + bytes((b + 0x33) & 0xFF for b in data)
        return head + bytes([csum(head), 0x16])

    def handle(self, frame):
        number, control, data = frame
        m = self.meters.get(number)
        if m is None:
            return None  # no such meter on the line: nobody answers
        di = data[:4]
        if control == 0x11 and di == b'\x00\x00\x01\x00':  # total energy
            return self.reply(number, 0x91, di + bcd(round(m['total'] * 100), 4))
        if control == 0x11 and di == b'\x00\x02\x90\x00':  # balance, four decimals (DkCard32)
            return self.reply(number, 0x91, di + bcd(round(m['balance'] * 10000), 4))
        if control == 0x11 and di == b'\xff\xff\x01\x00':  # meter data block (DkCard26 case 4)
            status = m['user'] & 1 | (m['set'] & 1) << 1 | (m['valve'] == 'closed') << 3 | (m['over'] & 1) << 4 | (m['stall'] & 7) << 5
            return self.reply(number, 0x91, di + bcd(round(m['balance'] * 100), 4) + bcd(round(m['total'] * 100), 4)
                              + bcd(m['count'], 2) + bcd(round(m['alarm1'] * 100), 4) + bcd(round(m['alarm2'] * 100), 4)
                              + bytes([status]))
        if control == 0x14 and di == b'\x10\x04\x00\x04' and len(data) == 14:  # relay: 55 33 on, 66 99 off
            if data[4:8].hex() != m['pw'] or data[12:14] not in (b'\x55\x33', b'\x66\x99'):
                return self.reply(number, 0xD4, b'\x04')  # wrong password / value
            m['valve'] = 'open' if data[12:14] == b'\x55\x33' else 'closed'
            self.save()
            return self.reply(number, 0x94, b'')
        return self.reply(number, control | 0xC0, b'\x02')  # data item not known


class Concentrator(Device):
    """A concentrator and the meters on its bus (T5557Card19)."""
    defaults = {'addr': -1, 'total': 0.0, 'balance': 0.0, 'overdraft': 0.0, 'last': 0.0, 'charged': 0.0,
                'price': 0.0, 'valve': 'open', 'other': 0, 'user': 0, 'stall': 0, 'set': 1}

    def __init__(self, args):
        self.address = args.address
        self.selected = False
        super().__init__(args)
        for i, (number, m) in enumerate(self.meters.items()):
            if m['addr'] < 0:
                m['addr'] = i
        self.nodes = {(m['addr'] + 1) * 16: number for number, m in self.meters.items()}
        self.save()

    def dump(self):
        d = super().dump()
        d.update(address=self.address, selected=self.selected,
                 nodes={str(k): '%012d' % v for k, v in sorted(getattr(self, 'nodes', {}).items())})
        return d

    def frames(self, buf):
        out = []
        while True:
            i = buf.find(b'\x7e')
            if i < 0:
                return out, b''
            buf = buf[i:]
            if len(buf) < 2 or len(buf) < buf[1] + 4:
                return out, buf
            n = buf[1]
            body = buf[2:2 + n]
            if n < 2 or buf[2 + n] != csum(body) or buf[3 + n] != cxor(body):
                buf = buf[1:]
                continue
            out.append(body)
            buf = buf[n + 4:]

    @staticmethod
    def frame(body, tail=b''):
        return bytes([0x7E, len(body)]) + body + bytes([csum(body), cxor(body)]) + tail

    def status(self, m):
        return ((m['user'] & 1) | (m['other'] & 1) << 2 | (m['valve'] == 'closed') << 3
                | (m['overdraft'] > 0) << 4 | (m['stall'] & 7) << 5)

    @staticmethod
    def tenths(value, n):
        return round(value * 10).to_bytes(n, 'big')

    def data(self, m):
        """Total, balance or overdraft, status, a spare byte and price, as in command 0 / 42."""
        amount = m['overdraft'] if m['overdraft'] > 0 else m['balance']
        return self.tenths(m['total'], 3) + self.tenths(amount, 3) + bytes([self.status(m), 0]) + self.tenths(m['price'], 2)

    def handle(self, body):
        kind, control = body[0], body[1]
        no_answer = self.frame(b'\x80\xee')  # the concentrator's own status: the meter did not answer
        if kind == 0x66 and control == 0x88:  # command 30: choose the concentrator by its address
            self.selected = unbcd(body[3:1:-1]) == self.address
            self.save()
            return self.frame(body[:4]) if self.selected else None
        if not self.selected:
            return None
        if kind == 0x40:
            number = unbcd(body[7:1:-1])
            m = self.meters.get(number)
            if m is None:
                return no_answer
            tail = bcd(number, 6)[::-1]
            if control == 0x81:
                di = body[9:11]
                read = {b'\x0e\xe5': lambda: self.data(m), b'\x01\xe5': lambda: self.tenths(m['last'], 2),
                        b'\x06\xe5': lambda: self.tenths(m['charged'], 3), b'\x10\x90': lambda: self.tenths(m['total'], 3),
                        b'\x02\xe5': lambda: self.tenths(m['balance'], 3), b'\x03\xe5': lambda: self.tenths(m['overdraft'], 3),
                        b'\x07\xe5': lambda: self.tenths(m['price'], 2), b'\x20\xc0': lambda: bytes([self.status(m)])}
                if di in read:
                    payload = read[di]()
                    return self.frame(bytes([0x20, 0x81, 2 + len(payload)]) + di + payload, tail)
                if di == b'\x28\xc0':  # relay: 55 33 on, 66 99 off, 77 22 clears the other (sub-meter) flag
                    op = body[15:17]
                    if op == b'\x55\x33':
                        m['valve'], m['other'] = 'open', 1
                    elif op == b'\x66\x99':
                        m['valve'], m['other'] = 'closed', 1
                    elif op == b'\x77\x22':
                        m['other'] = 0
                    else:
                        return no_answer
                    self.save()
                    return self.frame(b'\x20\x84\x02' + di, tail)
                return self.frame(b'\x20\xc1\x00', tail)  # the meter refuses an unknown data item
            if control in (0x42, 0x43):  # commands 20 / 21: set / clear the meter's set flag
                m['set'] = 1 if control == 0x42 else 0
                self.save()
                return self.frame(bytes([0x20, control, 0]), tail)
            return None
        if kind == 0x88 and control == 0xBB:  # commands 40 / 41: write / clear a node
            bus = body[2] << 8 | body[3]
            if body[5:11] == b'\xff' * 6:
                self.nodes.pop(bus, None)
            else:
                number = unbcd(body[10:4:-1])
                if number not in self.meters:
                    return no_answer
                self.nodes[bus] = number
            self.save()
            return self.frame(b'\x88\xbb')
        if kind == 0xAA and control == 0xCC:  # command 42: read the meter at a bus address
            number = self.nodes.get(body[2] << 8 | body[3])
            if number not in self.meters:
                return no_answer
            return self.frame(bcd(number, 6)[::-1] + self.data(self.meters[number]), self.frame(b'\xaa\xcc'))
        if kind == 0xCC and control == 0x11:  # command 43: set the clock (s m h weekday D M YY, BCD)
            s, mi, h, _, d, mo, y = (unbcd(body[i:i + 1]) for i in range(2, 9))
            try:
                self.set_clock(datetime.datetime(2000 + y, mo, d, h, mi, s))
            except ValueError:
                return None
            self.save()
            return self.frame(b'\xcc\x11')
        if kind == 0xCC and control == 0x22:  # command 44: read the clock
            t = self.now()
            fields = (t.second, t.minute, t.hour, (t.weekday() + 1) % 7, t.day, t.month, t.year % 100)
            return self.frame(b'\xcc\x22' + b''.join(bcd(v, 1) for v in fields))
        return None


class Gateway(Device):
    """A heat-meter gateway: concentrators reached by the header's address, meters by theirs (MeterCommEntity)."""
    defaults = {'cold': 0.0, 'heat': 0.0, 'power': 0.0, 'rate': 0.0, 'flow': 0.0, 'tin': 0.0, 'tout': 0.0,
                'hours': 0, 'balance': 0, 'valve': 'open', 'forced': 0, 'closedate': ''}

    def __init__(self, args):
        self.machines = args.machine
        super().__init__(args)

    def frames(self, buf):
        out = []
        while True:
            i = buf.find(b'\x68')
            if i < 0:
                return out, b''
            buf = buf[i:]
            if len(buf) < 13:
                return out, buf
            n = buf[10]
            if len(buf) >= 13 + n and (buf[11 + n] != csum(buf[:11 + n]) or buf[12 + n] != 0x16):
                buf = buf[1:]
                continue
            if len(buf) < 13 + n:
                return out, buf
            out.append(buf[:13 + n])
            buf = buf[13 + n:]

    def reply(self, request, control, data):
        head = request[:9] + bytes([control, len(data)]) + data
        return b'\xfe\xfe\xfe' + head + bytes([csum(head), 0x16])

    def handle(self, frame, machine):
        number, control, di = unbcd(frame[2:9]), frame[9], frame[11:14]
        if control == 0x03 and number == 0:  # read the concentrator's address
            return self.reply(frame[:2] + bcd(machine, 7), 0x83, di)
        m = self.meters.get(number)
        if m is None:
            return None  # no such meter behind the concentrator: nobody answers
        t = self.now()
        valve_st = b'\x01\x00' if m['valve'] == 'closed' else b'\x00\x00'
        if control == 0x01 and di[:2] == b'\x90\x1f':  # heat-meter data
            return self.reply(frame, 0x81, di + bcd(round(m['cold'] * 100), 4) + b'\x05' + bcd(round(m['heat'] * 100), 4)
                              + b'\x05' + bcd(round(m['power'] * 100), 4) + b'\x17' + bcd(round(m['rate'] * 10000), 4)
                              + b'\x35' + bcd(round(m['flow'] * 100), 4) + b'\x2c' + bcd(round(m['tin'] * 100), 3)
                              + bcd(round(m['tout'] * 100), 3) + bcd(m['hours'], 3)
                              + b''.join(bcd(v, 1) for v in (t.second, t.minute, t.hour, t.day, t.month, t.year % 100, t.year // 100))
                              + valve_st)
        if control == 0x01 and di[:2] == b'\x91\x1f':  # valve record
            try:
                closed = datetime.date.fromisoformat(m['closedate'])
                close = b''.join(bcd(v, 1) for v in (closed.year % 100, closed.month, closed.day))
            except ValueError:
                close = b'\x00\x00\x00'  # never closed
            state = (0x20 if m['valve'] == 'closed' else 0x10) | (m['forced'] & 1) << 1
            return self.reply(frame, 0x81, di + bcd(number % 10 ** 8, 4) + bytes([int(m['balance']) & 0xFF]) + close
                              + b'\x00' * 4 + b''.join(bcd(v, 1) for v in (t.year // 100, t.year % 100, t.month, t.day))
                              + b'\x00\x00' + b''.join(bcd(v, 1) for v in (t.hour, t.minute, t.second)) + bytes([state]))
        if control == 0x17 and di[:2] == b'\xa0\x17' and frame[10] == 4:  # valve: 55 open, 99 close, AA ends forcing
            op = frame[14]
            if op == 0x55:
                m['valve'], m['forced'] = 'open', 1
            elif op == 0x99:
                m['valve'], m['forced'], m['closedate'] = 'closed', 1, t.date().isoformat()
            elif op == 0xAA:
                m['forced'] = 0
            else:
                return None
            self.save()
            return self.reply(frame, 0x97, di + (b'\x01\x00' if m['valve'] == 'closed' else b'\x00\x00'))
        if control == 0x16 and di[:2] == b'\xa1\x16' and frame[10] == 27:  # set the clock: CC YY MM DD hh mm ss
            v = [unbcd(frame[i:i + 1]) for i in range(27, 34)]
            try:
                self.set_clock(datetime.datetime(v[0] * 100 + v[1], v[2], v[3], v[4], v[5], v[6]))
            except ValueError:
                return None
            self.save()
            return self.reply(frame, 0x96, di)
        return None


def respond(dev, *frame):
    """The device's answer to one frame; a frame too short for its command gets none."""
    try:
        with LOCK:
            return dev.handle(*frame)
    except (IndexError, ValueError) as e:
        log('bad frame:', e)
        return None


def watch(args, stop):
    """Returns when the parent process has gone, the time limit has passed or a signal came."""
    parent, deadline = os.getppid(), time.time() + args.timeout
    while not stop.wait(0.2):
        if os.getppid() != parent or time.time() > deadline:
            return


def run_serial(dev, args, stop):
    master, slave = os.openpty()
    tty.setraw(slave)  # the stand-in keeps the slave open, so the line stays up between the code's opens
    link = os.path.abspath(args.link)
    tmp = link + '.%d' % os.getpid()
    os.symlink(os.ttyname(slave), tmp)
    os.replace(tmp, link)
    print('READY %s %s %s' % (args.device, link, os.ttyname(slave)), flush=True)

    def serve():
        buf, last = b'', time.time()
        while True:
            if not select.select([master], [], [], 0.5)[0]:
                continue
            chunk = os.read(master, 4096)
            if time.time() - last > 1.0:
                buf = b''  # a frame is sent at once: older pieces are noise
            buf, last = buf + chunk, time.time()
            log('<-', chunk.hex())
            frames, buf = dev.frames(buf)
            for frame in frames:
                answer = respond(dev, frame)
                if answer:
                    time.sleep(0.05)
                    termios.tcflush(slave, termios.TCIFLUSH)  # drop replies the program never read
                    os.write(master, answer)
                    log('->', answer.hex())

    threading.Thread(target=serve, daemon=True).start()
    try:
        watch(args, stop)
    finally:
        if os.path.islink(link) and os.readlink(link) == os.ttyname(slave):
            os.unlink(link)


def run_gateway(dev, args, stop):
    class Handler(socketserver.BaseRequestHandler):
        def handle(self):
            sock, buf = self.request, b''
            head = b''
            while len(head) < 8:
                chunk = sock.recv(8 - len(head))
                if not chunk:
                    return
                head += chunk
            log('<-', head.hex())
            machine = unbcd(head[3:7])
            if head[:3] != b'\xe7\xe0\x00' or head[7] != 0xEF or dev.machines and machine not in dev.machines:
                return  # not a concentrator of this gateway: the connection is closed
            while not stop.is_set():
                chunk = sock.recv(4096)
                if not chunk:
                    return
                log('<-', chunk.hex())
                frames, buf = dev.frames(buf + chunk)
                for frame in frames:
                    answer = respond(dev, frame, machine)
                    if answer:
                        sock.sendall(answer)
                        log('->', answer.hex())

    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', args.port), Handler)
    threading.Thread(target=server.serve_forever, daemon=True).start()
    print('READY gateway 127.0.0.1 %d' % server.server_address[1], flush=True)
    try:
        watch(args, stop)
    finally:
        server.shutdown()
        server.server_close()


def main():
    global VERBOSE
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('device', choices=('dlt645', 'concentrator', 'gateway'))
    p.add_argument('--meter', action='append', default=[], help='NUMBER[,key=value...] (repeatable)')
    p.add_argument('--link', help='serial devices: where to link the port, e.g. COM3 in the program\'s folder')
    p.add_argument('--address', type=int, default=1, help='concentrator: its address (Machine.M_Address)')
    p.add_argument('--port', type=int, default=7272, help='gateway: TCP port on 127.0.0.1 (0: any free one)')
    p.add_argument('--machine', type=int, action='append', default=[], help='gateway: concentrator addresses served (default: any)')
    p.add_argument('--state', help='write the device state as JSON here')
    p.add_argument('--timeout', type=float, default=900, help='stop after this many seconds (default 900)')
    p.add_argument('-v', action='store_true', help='log frames to stderr')
    args = p.parse_args()
    VERBOSE = args.v
    if args.device != 'gateway' and not args.link:
        p.error('--link is needed for a serial device')
    stop = threading.Event()
    for sig in (signal.SIGTERM, signal.SIGINT, signal.SIGHUP):
        signal.signal(sig, lambda *_: stop.set())
    dev = {'dlt645': Dlt645, 'concentrator': Concentrator, 'gateway': Gateway}[args.device](args)
    if args.device == 'gateway':
        run_gateway(dev, args, stop)
    else:
        run_serial(dev, args, stop)


if __name__ == '__main__':
    main()
